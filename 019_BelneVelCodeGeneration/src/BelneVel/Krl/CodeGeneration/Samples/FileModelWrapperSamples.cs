/*
 * Walks through the module model wrapper: it resolves the wrapper provider, loads the model for
 * one fixed .dat path and then runs create/set calls grouped by variable kind before writing the
 * module out as KRL data. Many calls sit in try/catch blocks that catch the exception a rejected
 * input is expected to raise, so the remaining samples still run. The order of the Set methods
 * matters: enum and struct types and variables created early are looked up by name in the array,
 * channel and ext samples.
 */
using System;
using System.Collections.Generic;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.CodeGeneration;
using BelneVel.Krl.CodeGeneration.KrlDataTypes;
using BelneVel.Krl.CodeGeneration.PredefinedDataTypes;

namespace BelneVel.Krl.CodeGeneration.Samples
{
    /// <summary>
    /// Demonstrates the usage and testing of the module model wrapper.
    /// </summary>
    public class FileModelWrapperSamples
    {
        private readonly IDeviceController deviceController;

        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Assigned in UseFileModelWrapper; GetModel reads it, so it must be set first.
        /// </summary>
        private IFileModelWrapperProvider fileModelWrapperProvider;

        /// <summary>
        /// Set by GetModel; every Set method below works on this instance.
        /// </summary>
        private KrlModuleModelWrapper moduleModelWrapper;

        public FileModelWrapperSamples(IDeviceController deviceControllerValue, IPlatformModel platformModelValue, IServiceProvider serviceProviderValue)
        {
            this.deviceController = deviceControllerValue;
            this.serviceProvider = serviceProviderValue;
        }

        public void UseFileModelWrapper()
        {
            // The "as" cast yields null when the service is missing or of another type.
            this.fileModelWrapperProvider = this.serviceProvider.GetService(typeof(IFileModelWrapperProvider)) as IFileModelWrapperProvider;

            this.GetModel(@"KRC:\R1\System\$test.dat");

            // SetEnumVariables and SetStructVariables create TEST_ENUM_TYPE_1, TEST_STRUCT_TYPE_1,
            // TestEnum1 and TestStruct1, which the later sections use.
            this.SetBaseVariables();
            this.SetEnumVariables();
            this.SetStructVariables();
            this.SetArrayVariables();
            this.SetSignalVariables();
            this.SetChannelVariables();
            this.SetExtVariables();

            ((Module)this.moduleModelWrapper.ContainedModel).ToKrlDat(new Version(8, 2, 0));
        }

        private void GetModel(string filePath)
        {
            // The "as" cast yields null if the provider returns an object of another type.
            this.moduleModelWrapper = this.fileModelWrapperProvider.GetFileModel<KrlModuleModelWrapper>(this.deviceController, filePath, true) as KrlModuleModelWrapper;
        }

        #region variable creations and changes

        // test some simple cases to create and change variables
        private void SetBaseVariables()
        {
            // Values of int, double, bool and string are passed, one variable each.
            this.moduleModelWrapper.SetVariable("IntVariable", 5);
            this.moduleModelWrapper.SetVariable("RealVariable", 5.4);
            this.moduleModelWrapper.SetVariable("BoolVariable", true);
            this.moduleModelWrapper.SetVariable("StringVariable1", "TestString1");
            // The length argument 16 is larger than the 11 characters of "TestString2".
            this.moduleModelWrapper.SetVariable("StringVariable2", "TestString2", 16);

            // string is longer than the given length
            try
            {
                // The length 5 is shorter than the 11-character text; the IndexOutOfRangeException
                // this case exercises is caught.
                this.moduleModelWrapper.SetVariable("StringVariable3", "TestString2", 5);
            }
            catch (IndexOutOfRangeException)
            {
            }

            // try to change type
            try
            {
                // RealVariable already holds 5.4; assigning a bool is expected to raise
                // ArgumentException.
                this.moduleModelWrapper.SetVariable("RealVariable", true);
            }
            catch (ArgumentException)
            {
            }
        }

        // test some simple cases to create and change enum variables
        private void SetEnumVariables()
        {
            // Declares the type with three choices; the later CreateEnumType calls are checked
            // against this list.
            this.moduleModelWrapper.CreateEnumType("TEST_ENUM_TYPE_1", new[] { "NONE", "START", "STOP" });

            // Builds a variable from the type declared just above.
            this.moduleModelWrapper.CreateEnumFromType("TEST_ENUM_TYPE_1", "TestEnum1");
            // Type name and choice list are the same as the declared type.
            this.moduleModelWrapper.CreateEnum("TEST_ENUM_TYPE_1", "TestEnum2", new[] { "NONE", "START", "STOP" });
            this.moduleModelWrapper.CreateEnum("TEST_ENUM_TYPE_2", "TestEnum3", new[] { "NONE", "START", "STOP" }); // create an anonymous enum

            // "START" is one of the three declared choices.
            this.moduleModelWrapper.SetEnumValue("TestEnum2", "START");

            // test exception handling
            // Enumerations with the same name with a different number of choices or choice names
            try
            {
                // Same type name but only two choices instead of three.
                this.moduleModelWrapper.CreateEnumType("TEST_ENUM_TYPE_1", new[] { "NONE", "START" });
            }
            catch (ArgumentException)
            {
            }

            try
            {
                // Same count of three, but the third choice is "CONTINUE" instead of "STOP".
                this.moduleModelWrapper.CreateEnumType("TEST_ENUM_TYPE_1", new[] { "NONE", "START", "CONTINUE" });
            }
            catch (ArgumentException)
            {
            }

            // Enumeration type must be known
            try
            {
                // TEST_ENUM_TYPE_2 appeared only in the CreateEnum call for TestEnum3, never in
                // CreateEnumType.
                this.moduleModelWrapper.CreateEnumFromType("TEST_ENUM_TYPE_2", "TestEnum1");
            }
            catch (ArgumentException)
            {
            }

            try
            {
                // TEST_ENUM_TYPE_3 is not used anywhere before this call.
                this.moduleModelWrapper.CreateEnumFromType("TEST_ENUM_TYPE_3", "TestEnum1");
            }
            catch (ArgumentException)
            {
            }

            // Enumeration variable must have a value of it's type
            try
            {
                // "CONTINUE" is not among NONE, START, STOP.
                this.moduleModelWrapper.SetEnumValue("TestEnum2", "CONTINUE");
            }
            catch (ArgumentException)
            {
            }
        }

        // test some simple cases to create and change struct variables
        private void SetStructVariables()
        {
            // Struct type with two REAL members, CP and ORI; the later mismatch cases compare
            // against these.
            this.moduleModelWrapper.CreateStructType(
                "TEST_STRUCT_TYPE_1",
                new KrlVariableBaseClass[]
                {
                    new KrlRealClass("CP"),
                    new KrlRealClass("ORI")
                });

            this.moduleModelWrapper.CreateStructFromType("TEST_STRUCT_TYPE_1", "TestStruct1", true);
            // Member names and count are the same as in TEST_STRUCT_TYPE_1.
            this.moduleModelWrapper.CreateStruct(
                "TEST_STRUCT_TYPE_1",
                "TestStruct2",
                new KrlVariableBaseClass[]
                {
                    new KrlRealClass("CP"),
                    new KrlRealClass("ORI")
                });
            // Uses TEST_STRUCT_TYPE_2 before CreateStructType declares it below with the same two
            // members.
            this.moduleModelWrapper.CreateStruct(
                "TEST_STRUCT_TYPE_2",
                "TestStruct3",
                new KrlVariableBaseClass[]
                {
                    new KrlRealClass("CP"),
                    new KrlRealClass("ORI")
                });

            this.moduleModelWrapper.CreateStructType(
                "TEST_STRUCT_TYPE_2",
                new KrlVariableBaseClass[]
                {
                    new KrlRealClass("CP"),
                    new KrlRealClass("ORI")
                });

            // provide an direct way to manipulate struct variables
            KrlStructClass testStruct2 = this.moduleModelWrapper.GetVariable<KrlStructClass>("TestStruct2");
            // Members are only set when the lookup returned a struct.
            if (testStruct2 != null)
            {
                // Members are addressed by their names from the type declaration.
                testStruct2.SetValue("CP", -500.0);
                testStruct2.SetValue("ORI", 500.0);
            }

            // how about more complex structs containing other structs
            KrlStructClass complexStruct = this.moduleModelWrapper.CreateStruct("complexStructType", "complexStruct", new KrlVariableBaseClass[] { testStruct2 });

            // The complex struct holds TestStruct2 as a member, so its members are reached by the
            // dotted path "TestStruct2.CP".
            if (complexStruct != null)
            {
                (complexStruct["TestStruct2.CP"] as KrlRealClass).SetValue(500.0);
                // Same member as above, set through the struct with an int literal instead of
                // 500.0.
                complexStruct.SetValue("TestStruct2.CP", 500);
            }

            // test exceptions
            try
            {
                // One member instead of the two declared for TEST_STRUCT_TYPE_1.
                this.moduleModelWrapper.CreateStructType(
                    "TEST_STRUCT_TYPE_1",
                    new KrlVariableBaseClass[] { new KrlRealClass("CP") }); // different number of struct members
            }
            catch (ArgumentException)
            {
            }

            try
            {
                // Two members, but the second is named TURN instead of ORI.
                this.moduleModelWrapper.CreateStructType(
                    "TEST_STRUCT_TYPE_1",
                    new KrlVariableBaseClass[] { new KrlRealClass("CP"), new KrlRealClass("TURN") }); // different member names
            }
            catch (ArgumentException)
            {
            }

            // type has to exist
            try
            {
                // Mirrors the enum case: TEST_STRUCT_TYPE_2 is passed again, with the variable
                // name TestStruct1.
                this.moduleModelWrapper.CreateStructFromType("TEST_STRUCT_TYPE_2", "TestStruct1", true);
            }
            catch (ArgumentException)
            {
            }

            try
            {
                // TEST_STRUCT_TYPE_3 is never declared.
                this.moduleModelWrapper.CreateStructFromType("TEST_STRUCT_TYPE_3", "TestStruct1", true);
            }
            catch (ArgumentException)
            {
            }

            // struct member of "TEST_STRUCT_TYPE_1" has to match
            try
            {
                // TestStruct2 has only CP and ORI, so setting "TURN" is expected to raise
                // KeyNotFoundException.
                testStruct2 = this.moduleModelWrapper.GetVariable<KrlStructClass>("TestStruct2");
                if (testStruct2 != null)
                {
                    testStruct2.SetValue("TURN", -500.0);
                }
            }
            catch (KeyNotFoundException)
            {
            }
        }

        // test some simple cases to create and change array variables
        private void SetArrayVariables()
        {
            // Array of 4 REAL elements; element 3 is set right after creation.
            KrlArrayClass<KrlRealClass> realArray = this.moduleModelWrapper.CreateArray<KrlRealClass>("realArray", 4);
            realArray[3].SetValue(100.4);

            // Creates the array and sets its element 3 in one expression.
            this.moduleModelWrapper.CreateArray<KrlBooleanClass>("boolArray", 4)[3].SetValue(true);

            // The element type name TEST_ENUM_TYPE_1 must already be declared, which
            // SetEnumVariables does.
            KrlArrayClass<KrlEnumerationClass> enumArray = this.moduleModelWrapper.CreateArray<KrlEnumerationClass>("enumArray", "TEST_ENUM_TYPE_1", 4);
            // The choice is looked up by name on the element itself and assigned as its value.
            enumArray[3].Value = enumArray[3]["START"];

            // Uses TEST_STRUCT_TYPE_1 from SetStructVariables and sets member CP of element 3.
            this.moduleModelWrapper.CreateArray<KrlStructClass>("structArray", "TEST_STRUCT_TYPE_1", 4)[3].SetValue("CP", -500.0);

            #region tests exceptions

            // test exceptions
            try
            {
                // Reuses the name realArray with INT elements instead of REAL.
                this.moduleModelWrapper.CreateArray<KrlIntegerClass>("realArray", 4); // wrong type
            }
            catch (ArgumentException)
            {
            }

            try
            {
                // Index 6 is past the 4 elements created.
                realArray[6].SetValue(0.5);
            }
            catch (IndexOutOfRangeException)
            {
                // index out of bounds
            }

            try
            {
                // A bool is passed to a REAL element; the InvalidCastException is caught.
                realArray[3].SetValue(true);
            }
            catch (InvalidCastException)
            {
                // wrong value
            }
            #endregion
        }

        // test some simple cases to create and change signal variables
        private void SetSignalVariables()
        {
            // these are BOOLEAN1, IN, no unit (precision = 0)
            this.moduleModelWrapper.CreateSignal("TestSignal1");

            // Replaces the defaults of TestSignal1 with boolean, Out and 5.
            this.moduleModelWrapper.GetVariable<KrlSignalClass>("TestSignal1").SetValues(SignalType.Boolean, SignalDirection.Out, 5);

            // Same kind of signal as TestSignal1 but with all values given explicitly.
            this.moduleModelWrapper.CreateSignal("TestSignal2", SignalType.Boolean, SignalDirection.In, 1);
            // Integer signal with an extra argument of 1024.
            this.moduleModelWrapper.CreateSignal("TestSignal3", SignalType.Integer, SignalDirection.Out, 1, 1024); // analog out
        }

        private void SetChannelVariables()
        {
            // The last argument names TestStruct1, created in SetStructVariables.
            this.moduleModelWrapper.CreateChannel("TestCannel1", "TestChannel1", "TestStruct1");
        }

        private void SetExtVariables()
        {
            // An external declaration may have an empty parameter list.
            this.moduleModelWrapper.CreateExt(
                "TestExt1",
                new KrlExtParameter[] { });

            // Seven parameters mixing value and reference passing; the last two are existing
            // variables rather than type descriptors, so TestStruct1 and TestEnum1 must exist by
            // now.
            this.moduleModelWrapper.CreateExt(
                "TestExt2",
                new[]
                {
                    new KrlExtParameter { Parameter = KrlIntegerClass.Type, ParameterType = ExtEnum.Value },
                    new KrlExtParameter { Parameter = KrlRealClass.Type, ParameterType = ExtEnum.Reference },
                    new KrlExtParameter { Parameter = KrlBooleanClass.Type, ParameterType = ExtEnum.Reference },
                    new KrlExtParameter { Parameter = KrlBooleanClass.Type, ParameterType = ExtEnum.Reference },
                    new KrlExtParameter { Parameter = KrlFrameClass.Type, ParameterType = ExtEnum.Reference },
                    new KrlExtParameter { Parameter = this.moduleModelWrapper.GetVariable<KrlStructClass>("TestStruct1"), ParameterType = ExtEnum.Value },
                    new KrlExtParameter { Parameter = this.moduleModelWrapper.GetVariable<KrlEnumerationClass>("TestEnum1"), ParameterType = ExtEnum.Reference }
                });

            // The generic argument gives the function's return type.
            this.moduleModelWrapper.CreateExtFct<KrlIntegerClass>(
                "TestExt3",
                new[] { new KrlExtParameter { Parameter = KrlBooleanClass.Type, ParameterType = ExtEnum.Reference } });

            // Struct-returning function whose return type is given by name and that has no
            // parameters.
            this.moduleModelWrapper.CreateExtFct<KrlStructClass>("TEST_STRUCT_TYPE_1", "TestExt4");

            #region tests exceptions

            // test exceptions
            try
            {
                // The name TestExt2 is already used, with a different parameter list.
                this.moduleModelWrapper.CreateExt(
                    "TestExt2",
                    new[] { new KrlExtParameter { Parameter = KrlIntegerClass.Type, ParameterType = ExtEnum.Value } });
            }
            catch (ArgumentException)
            {
            }

            try
            {
                // The named return type UNKNOWN_TYPE is never declared.
                this.moduleModelWrapper.CreateExtFct<KrlStructClass>(
                    "UNKNOWN_TYPE",
                    "TestExt5",
                    new[] { new KrlExtParameter { Parameter = KrlBooleanClass.Type, ParameterType = ExtEnum.Value } });
            }
            catch (ArgumentException)
            {
            }

            try
            {
                // UnknownStruct1 is never created; this case expects ArgumentNullException.
                this.moduleModelWrapper.CreateExt(
                    "TestExt6",
                    new[] { new KrlExtParameter { Parameter = this.moduleModelWrapper.GetVariable<KrlStructClass>("UnknownStruct1"), ParameterType = ExtEnum.Value } });
            }
            catch (ArgumentNullException)
            {
            }
            #endregion
        }

        #endregion
    }
}
