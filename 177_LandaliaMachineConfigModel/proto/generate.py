# Regenerates the generated ../src/*.cs with protoc (libprotoc 27.x, e.g. from the Grpc.Tools NuGet package):
#   python3 generate.py PROTOC INCLUDE_DIR   (INCLUDE_DIR holds google/protobuf/wrappers.proto)
# The *.proto files here are the files imported by the descriptors embedded in ../src/*Reflection.cs and
# ../src/DynamicData.cs. Those descriptors are kept as they are; the message classes for them are generated
# from the embedded descriptors, without their reflection class. The package of the files here is replaced
# by the package of the embedded descriptors, which their type references require.
import base64, os, re, shutil, subprocess, sys, tempfile

here = os.path.dirname(os.path.abspath(__file__))
src = os.path.join(here, '..', 'src')
namespace = 'Landalia.MachineConfig.Model'
own = ['Basic', 'Options', 'Motor', 'Eko', 'LinearUnit', 'MotionModes', 'Machine', 'Controller', 'Supply',
       'DynamicTransformation', 'Components']
embedded = {'AxisReflection.cs': 'Axis', 'DriveReflection.cs': 'Drive',
            'MachinePropertiesReflection.cs': 'MachineProperties', 'DynamicData.cs': 'DynamicData'}
output = {'DynamicData': 'DynamicDataMessages'}  # ../src/DynamicData.cs is the embedded descriptor's file


def varint(n):
    out = b''
    while True:
        b, n = n & 0x7f, n >> 7
        if not n:
            return out + bytes([b])
        out += bytes([b | 0x80])


def read_varint(data, i):
    shift = value = 0
    while True:
        b = data[i]; i += 1
        value |= (b & 0x7f) << shift; shift += 7
        if b < 0x80:
            return value, i


def string_field(data, number):
    i = 0
    while i < len(data):
        key, i = read_varint(data, i)
        wire = key & 7
        if wire == 2:
            length, i = read_varint(data, i)
            if key >> 3 == number:
                return data[i:i + length].decode()
            i += length
        elif wire == 0:
            _, i = read_varint(data, i)
        else:
            i += 8 if wire == 1 else 4


# Enum values that the MadaConfiguration code (143) uses, by their C# names. Those of the embedded descriptors' enums are
# added to a copy of those descriptors for generation only; those of the files here are in the files. A value's proto
# name is ENUM_NAME_ + its C# name in upper case with underscores; the C# name is written as given.
extra_values = {
    'A4Parallel': ['SpecialKinematik', 'A4ParallelActive', 'A4ParallelInactive', '_90gegeneinander', '_180gegeneinander',
                   '_270gegeneinander'],
    'ControlParameter': ['Unspecified', 'None', 'SafetyData'],
    'KinematicClass': ['NONE_X'],
    'IndividualMames': ['None2'],
    'MainAxisModelType': ['Jointed', 'Yoke', 'Linear', 'LinearVertical', 'Articulated', 'DeltaParallel', 'Cartesian', 'Portal',
                          'No1Linear', 'Not2Linear', 'UNKNOWN'],
    'WristAxisModelType': ['Jointed', 'Yoke', 'Linear', 'Spherical', 'No1Linear', 'Not2Linear', 'UNKNOWN', 'WHH1_350',
                           'WHH1_350_NH', 'WHH1_800', 'WHH1_800_NH', 'WHH1_800_3', 'WHH2_650'],
    'PreferredPosition': ['Ceiling', 'Floor', 'PreferredPositionStopper'],
    'DeltaWorkspaceMode': ['Restricted'],
    'CounterbalancingType': ['Unspecified'],
    'AxisType': ['Rotational', 'Translational', 'InternalRotationalMotor', 'Translatory', 'Special', 'Unspecified'],
    'AxisDirection': ['Unspecified'],
    'CalibrationDirection': ['Forward', 'Backward'],
    'DriveAxisTypeExecution': ['Physical', 'Virtual', 'Simulated', 'Active', 'Passive', 'PassiveMath'],
    'DriveSlaveType': ['Unspecific', 'AC', 'EC', 'ECConti', 'MasterSynchron', 'SlaveSynchron', 'MasterAsynchron', 'SlaveAsynchron'],
    'DriveSimulationMode': ['OLD_SIM', 'NEW_SIM', 'Simulation', 'Real'],
    'ControllerGeneration': ['KRC1', 'KRC2'],
    'FirmwareType': ['WSCT'],
    'SupplyVoltage': ['OED'],
}

# Second C# names of values, as 144's machine data reader spells them: written after the enum's last value.
aliases = {'KinematicClass': {'Untersetzung': 'Delta'},
           'BoxMode': {'InsideWithStop': 'InsideStop', 'OutsideWithStop': 'OutsideStop', 'TcpInsideWithStop': 'TcpInsideStop',
                       'TcpOutsideWithStop': 'TcpOutsideStop'},
           'ControlType': {'Unknown': 'Undefined'},
           'CalibrationDirection': {'PositiveDirection': 'Positive'},
           'DriveSlaveType': {'Default': 'Undefined'}}


def shouty(name):
    return re.sub(r'(?<=[a-z0-9])(?=[A-Z])', '_', name).upper()


def fields(data):
    i = 0
    while i < len(data):
        start = i
        key, i = read_varint(data, i)
        wire = key & 7
        if wire == 2:
            length, i = read_varint(data, i)
            yield key >> 3, data[i:i + length], data[start:i + length]
            i += length
        else:
            i = read_varint(data, i)[1] if wire == 0 else i + (8 if wire == 1 else 4)
            yield key >> 3, None, data[start:i]


def add_enum_values(data, enum_field=5, message_field=4):
    # Appends the extra values to each listed enum of a FileDescriptorProto (enum_type 5, message_type 4) or a
    # DescriptorProto (enum_type 4, nested_type 3), numbered after the enum's highest number.
    out = b''
    for number, body, raw in fields(data):
        if body is not None and number == message_field:
            body = add_enum_values(body, 4, 3)
        elif body is not None and number == enum_field and string_field(body, 1) in extra_values:
            enum = string_field(body, 1)
            values = [value for n, value, _ in fields(body) if n == 2]
            numbers = [read_varint(raw, 1)[0] for value in values for k, _, raw in fields(value) if k == 2]
            numbers = [n - (1 << 64) if n >> 63 else n for n in numbers]  # negative int32 values are 10-byte varints
            for n, value in enumerate(extra_values[enum], max(numbers) + 1):
                entry = string_entry(1, '%s_%s' % (shouty(enum), shouty(value))) + varint(2 << 3) + varint(n)
                body += varint(2 << 3 | 2) + varint(len(entry)) + entry
        else:
            out += raw
            continue
        out += varint(number << 3 | 2) + varint(len(body)) + body
    return out


def string_entry(number, text):
    raw = text.encode()
    return varint(number << 3 | 2) + varint(len(raw)) + raw


protoc, include = sys.argv[1], sys.argv[2]
tmp = tempfile.mkdtemp()
descriptor_set = b''
package = None
for name in embedded:
    text = open(os.path.join(src, name)).read()
    parts = re.search(r'FromBase64String\(\s*string\.Concat\((.*?)\)\);', text, re.S).group(1)
    data = base64.b64decode(''.join(re.findall(r'"([^"]*)"', parts)))
    package = string_field(data, 2)
    options = string_entry(37, namespace)  # FileOptions.csharp_namespace
    data += varint(8 << 3 | 2) + varint(len(options)) + options  # merged into FileDescriptorProto.options
    data = add_enum_values(data)
    descriptor_set += varint(1 << 3 | 2) + varint(len(data)) + data
open(os.path.join(tmp, 'embedded.pb'), 'wb').write(descriptor_set)

proto_dir = os.path.join(tmp, 'proto'); os.mkdir(proto_dir)
gen_dir = os.path.join(tmp, 'gen'); os.mkdir(gen_dir)
for name in own:
    text = open(os.path.join(here, name + '.proto')).read()
    open(os.path.join(proto_dir, name + '.proto'), 'w').write(
        text.replace('package %s;' % namespace, 'package %s;' % package))
subprocess.check_call([protoc, '-I' + proto_dir, '-I' + include, '--descriptor_set_in=' + os.path.join(tmp, 'embedded.pb'),
                       '--csharp_out=' + gen_dir] + [n + '.proto' for n in own] + [n + '.proto' for n in embedded.values()])

# C# names of ControllerType values as its callers spell them (protoc would write Krc4Default, Krc4Sr, ...)
controller_types = {'Krc4Default': 'KRC4Default', 'Krc4Extended': 'KRC4Extended', 'Krc4Sr': 'KRC4SR', 'Krc4Ss': 'KRC4SS',
                    'Krc4Ss2': 'KRC4SS2', 'Krc4HeavyDuty': 'KRC4HeavyDuty', 'Krc5Micro': 'KRC5Micro', 'Krc5Default': 'KRC5Default'}
csharp_names = {'%s_%s' % (shouty(enum), shouty(value)): value for enum, values in extra_values.items() for value in values}
rename = lambda text: re.sub(r'(\[pbr::OriginalName\("(\w+)"\)\] )\w+(?= = )',
                             lambda m: m.group(1) + csharp_names.get(m.group(2), m.group(0)[len(m.group(1)):]), text)
add_aliases = lambda text: re.sub(r'(public enum (\w+) \{\n(?:    .*\n)*?)(  \})', lambda m: m.group(1) + ''.join(
    '    %s = %s,\n' % pair for pair in aliases.get(m.group(2), {}).items()) + m.group(3), text)
for name in list(own) + list(embedded.values()):
    if not os.path.exists(os.path.join(gen_dir, name + '.cs')):
        continue
    text = add_aliases(open(os.path.join(gen_dir, name + '.cs')).read())
    open(os.path.join(gen_dir, name + '.cs'), 'w').write(text)
for name in own:
    text = rename(open(os.path.join(gen_dir, name + '.cs')).read())
    if name == 'Controller':
        text = re.sub(r'\b(%s)\b(?= = \d)' % '|'.join(controller_types), lambda m: controller_types[m.group(1)], text)
    open(os.path.join(src, name + '.cs'), 'w').write(text)
for name in embedded.values():
    text = rename(open(os.path.join(gen_dir, name + '.cs')).read())
    start = text.index('  /// <summary>Holder for reflection')
    end = text.index('\n  }\n', start) + len('\n  }\n')
    text = text[:start] + text[end:]
    if name == 'DynamicData':  # ../src/DynamicData.cs also holds the enum
        start = text.index('  #region Enums')
        end = text.index('  #endregion\n', start) + len('  #endregion\n')
        text = text[:start] + text[end:]
    open(os.path.join(src, output.get(name, name) + '.cs'), 'w').write(text)
shutil.rmtree(tmp)
