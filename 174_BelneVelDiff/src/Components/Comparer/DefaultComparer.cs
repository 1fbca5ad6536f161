/*
 * Compares and merges plain .NET values. Value types and strings are compared with Equals,
 * enumerables item by item, and any other object by its public non-indexed properties. Each nested
 * value is handed back to the shared compare service logic, so the matching comparer handles it
 * and adds its result beneath the current one. Merging walks the comparison tree the same way and
 * writes the chosen value into the named property of the parent's actual object, rebuilding arrays
 * and lists from the selected items. Value types and strings are always tried before enumerables
 * because a string is itself enumerable.
 */
namespace BelneVel.Diff.Components.Comparer
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using CoreUtil.ExtensionMethods;
    using AtomsServices.ExtensionMethods.DotNet;
    using Contracts;
    using DataContracts;
    using CompareOptions = BelneVel.Diff.DataContracts.CompareOptions;
    using Extensions;

    /// <summary>
    /// Default comparer for operations on basic structures like <see cref="bool"/>s, <see cref="string"/>s, enumerables etc.
    /// </summary>
    /// <seealso cref="ComparerBase" />
    [SourceXref("8FFF279EA46E406394DBD05EE70315E7")]
    internal class DefaultComparer : ComparerBase
    {
        /// <summary>
        /// Caches CreateMergedEnumerable closed over an item type, keyed by that item type, so
        /// MakeGenericMethod runs only once per item type for each comparer instance.
        /// </summary>
        private readonly Dictionary<Type, MethodInfo> genericMergedEnumerableMethods = new Dictionary<Type, MethodInfo>();
        /// <summary>
        /// Caches Enumerable.ToArray or ToList closed over the item type, keyed by the enumerable's
        /// own type. Array types always take the ToArray branch first, so a given key always maps
        /// to the same method and one dictionary serves both.
        /// </summary>
        private readonly Dictionary<Type, MethodInfo> genericEnumerableMethods = new Dictionary<Type, MethodInfo>();
        private readonly MethodInfo createMergedEnumerableMethod;
        private readonly MethodInfo toArrayMethod;
        private readonly MethodInfo toListMethod;
        /// <summary>
        /// Used for the recursive Compare and Merge calls that place each item, property or
        /// sub-result under the current result.
        /// </summary>
        private readonly ICompareServiceLogic compareServiceLogic;

        internal DefaultComparer(ICompareServiceLogic compareServiceLogic) : base(compareServiceLogic)
        {
            this.compareServiceLogic = compareServiceLogic;
            // The method reference comes from the lambda naming CreateMergedEnumerable.
            // TryMergeEnumerableTypes later passes it to MakeGenericMethod with the enumerable's
            // item type.
            createMergedEnumerableMethod = ReflectionExtensions.GetMethod<IEnumerable<object>>(
                typeof(DefaultComparer),
                () => CreateMergedEnumerable<object>(null),
                BindingFlags.NonPublic | BindingFlags.Static);
            // Looked up by name on System.Linq.Enumerable. At merge time it is closed over an item
            // type to turn the lazily merged sequence into an array or a list.
            toArrayMethod = typeof(Enumerable).GetMethod("ToArray");
            toListMethod = typeof(Enumerable).GetMethod("ToList");
        }

        /// <summary>
        /// Compares the objects.
        /// </summary>
        /// <param name="actual">The actual object.</param>
        /// <param name="compare">The object to compare with.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="compareOptions">The compare options.</param>
        /// <returns></returns>
        protected override ComparisonResult CompareObjects(
            object actual,
            object compare,
            IComparisonResult parentResult,
            string displayName,
            CompareOptions compareOptions)
        {
            // The result starts as ChangeType.None and is refined below. The value-type branch may
            // overwrite whatever the type and null checks set.
            ComparisonResult result = ComparisonResultExtensions.CreateComparisonResult(actual, compare, parentResult, displayName, ChangeType.None);
            // The access flag is copied from the parent, since this comparer applies no access
            // rules of its own.
            if (parentResult != null)
            {
                result.AccessRightGranted = parentResult.AccessRightGranted;
            }

            // Two nulls are reported as unchanged, with no sub-results. Returning here also keeps
            // the (actual ?? compare).GetType() call below from failing on null.
            if ((actual == null) && (compare == null))
            {
                return result;
            }

            Type type = (actual ?? compare).GetType();
            // Differing runtime types mark the pair Changed, for example a boxed int 1 against a
            // boxed long 1. For that pair Equals in TryCompareValueTypesOrStrings also gives
            // false, so it stays Changed.
            if ((actual != null) && (compare != null) && (type != compare.GetType()))
            {
                result.ChangeType = ChangeType.Changed;
            }

            // A missing side sets Added or Deleted here, yet the structural branches below still
            // run, so the present side's items or properties become sub-results too.
            if (actual == null)
            {
                result.ChangeType = ChangeType.Added;
            }

            if (compare == null)
            {
                result.ChangeType = ChangeType.Deleted;
            }

            // handle value types or strings
            if (TryCompareValueTypesOrStrings(actual, compare, result))
            {
                return result;
            }

            // handle enumerables
            if (TryCompareEnumerableTypes(actual, compare, result))
            {
                return result;
            }

            // handle complex members
            TryCompareComplexTypes(actual, compare, result);
            // Only objects that are neither value types, strings nor enumerables reach this point,
            // and each of their properties has become a sub-result.
            return result;
        }

        /// <summary>
        /// Merges the objects.
        /// </summary>
        /// <param name="comparisonResult">The compare result.</param>
        /// <param name="parentResult">The parent result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <returns></returns>
        protected override MergeResult MergeObjects(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // preconditions of DefaultComparer:
            //      handling of properties without domain object interface
            MergeResult result = comparisonResult.CreateMergeResult(parentResult);
            // The property name is the key under which the merged value is written into the
            // parent's actual object.
            string propertyName = comparisonResult.GetPropertyName();

            // handle value types or strings
            if (TryMergeValueTypesOrStrings(result, propertyName))
            {
                return result;
            }

            // handle enumerables
            if (TryMergeEnumerableTypes(result, propertyName))
            {
                return result;
            }

            // handle complex members
            if (TryMergeComplexTypes(result, propertyName))
            {
                return result;
            }

            // TryMergeComplexTypes returns true whenever a parent exists and the compare side is
            // selected. So this throw only happens for a selected result that has no parent and no
            // sub-results; any other unhandled result is returned as it is.
            if (comparisonResult.IsCompareSelected())
            {
                throw new MergeException("could not handle the current result, because it's no value type, string, enumerable or complex type.", result);
            }

            return result;
        }

        /// <summary>
        /// Lazily yields the items of the merged enumerable in sub-result order. None of this code,
        /// including the messages and Succeeded flags, runs until ToArray or ToList enumerates the
        /// sequence. Example: sub-results a Deleted, b unchanged and c Added, with the compare side
        /// selected for a and c, yield b then c.
        /// </summary>
        private static IEnumerable<T> CreateMergedEnumerable<T>(MergeResult result)
        {
            foreach (ComparisonResult subComparisonResult in result.ComparisonResult.SubResults)
            {
                MergeResult subResult = subComparisonResult.CreateMergeResult(result);

                // pass through unchanged items
                if (!subComparisonResult.HasChanges)
                {
                    subResult.Message =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Object {0} with value {1} was not changed and will remain in enumerable {2}",
                            subComparisonResult.DisplayName,
                            subComparisonResult.ActualObject,
                            result.ComparisonResult.DisplayName);
                    subResult.Succeeded = true;
                    yield return (T)subComparisonResult.ActualObject;
                }

                // An added item is taken only when the compare side is selected. Otherwise it is
                // left out, and its merge result gets no message and no success flag.
                if (subComparisonResult.ChangeType == ChangeType.Added && subComparisonResult.IsCompareSelected())
                {
                    subResult.Message =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Object {0} with value {1} added to enumerable {2}",
                            subComparisonResult.DisplayName,
                            subComparisonResult.CompareObject,
                            result.ComparisonResult.DisplayName);
                    subResult.Succeeded = true;
                    yield return (T)subComparisonResult.CompareObject;
                }

                // A deleted item exists only in the actual enumerable. Keeping it means yielding
                // ActualObject, and dropping it means yielding nothing.
                if (subComparisonResult.ChangeType == ChangeType.Deleted)
                {
                    // the selected object is the one BEFORE comparison happened, so the other one will be ignored. Actual is selected means, that this item
                    // is NOT to be married with the object from the merge integration file and thus it stays in the resulting enumerable.
                    if (subComparisonResult.IsActualSelected())
                    {
                        subResult.Message =
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Object {0} with value {1} will remain in enumerable {2}",
                                subComparisonResult.DisplayName,
                                subComparisonResult.ActualObject,
                                result.ComparisonResult.DisplayName);
                    }
                    else
                    {
                        subResult.Message =
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Object {0} with value {1} will not remain in enumerable {2}",
                                subComparisonResult.DisplayName,
                                subComparisonResult.ActualObject,
                                result.ComparisonResult.DisplayName);
                    }

                    subResult.Succeeded = true;

                    if (subComparisonResult.IsActualSelected())
                    {
                        yield return (T)subComparisonResult.ActualObject;
                    }
                }

                // For a changed item the selection decides which of the two versions is yielded.
                // Exactly one item takes its place either way.
                if (subComparisonResult.ChangeType == ChangeType.Changed)
                {
                    if (subComparisonResult.IsActualSelected())
                    {
                        subResult.Message =
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Object {0} with value {1} will remain in enumerable {2}",
                                subComparisonResult.DisplayName,
                                subComparisonResult.ActualObject,
                                result.ComparisonResult.DisplayName);
                        subResult.Succeeded = true;
                        yield return (T)subComparisonResult.ActualObject;
                    }
                    else
                    {
                        subResult.Message =
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Value {0} will be replaced by value {1} of Object {2} in enumerable {3}",
                                subComparisonResult.ActualObject,
                                subComparisonResult.CompareObject,
                                subComparisonResult.DisplayName,
                                result.ComparisonResult.DisplayName);
                        subResult.Succeeded = true;
                        yield return (T)subComparisonResult.CompareObject;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the rebuilt array or list into the named property of the parent's actual object.
        /// Any failure while setting is wrapped in a MergeException, and a result without a parent
        /// cannot be written at all and also throws.
        /// </summary>
        private static void SetEnumerableProperty(MergeResult result, object enumerable, string propertyName)
        {
            if (result.ParentResult != null)
            {
                try
                {
                    result.ParentResult.ComparisonResult.ActualObject.SetProperty(propertyName, enumerable);
                }
                catch (Exception exception)
                {
                    throw new MergeException("could not set property", exception, result);
                }
            }
            else
            {
                throw new MergeException("could not handle the current result, because there is no parent set (necessary for updating the property).", result);
            }
        }

        private static bool TryMergeValueTypesOrStrings(MergeResult result, string propertyName)
        {
            object actualObject = result.ComparisonResult.ActualObject;
            object compareObject = result.ComparisonResult.CompareObject;
            // Two nulls count as handled. This keeps the enumerable and complex branches, which
            // call GetType on the non-null side, from ever seeing two nulls.
            if ((actualObject == null) && (compareObject == null))
            {
                // nothing can be done
                return true;
            }

            // For a value type or string, the parent's property is set to the compare value and
            // true is returned. Otherwise false passes the result on to the enumerable branch.
            if (((actualObject ?? compareObject).GetType().IsValueType) || ((actualObject ?? compareObject) is string))
            {
                if (result.ParentResult != null)
                {
                    try
                    {
                        result.ParentResult.ComparisonResult.ActualObject.SetProperty(propertyName, compareObject);
                    }
                    catch (Exception exception)
                    {
                        throw new MergeException("could not set property", exception, result);
                    }
                }
                else
                {
                    throw new MergeException("could not handle the current result, because there is no parent set (necessary for updating the property).", result);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the cached closed method for the type, creating and caching it on first use.
        /// With a single type argument, the cache key and the MakeGenericMethod argument are the
        /// same type.
        /// </summary>
        private static MethodInfo GetOrCreateGenericMethod(
            Type type,
            IDictionary<Type, MethodInfo> cachedMethodInfos,
            MethodInfo nonGenericMethodInfo)
        {
            if (cachedMethodInfos.ContainsKey(type))
            {
                return cachedMethodInfos[type];
            }

            cachedMethodInfos.Add(type, nonGenericMethodInfo.MakeGenericMethod(type));

            return cachedMethodInfos[type];
        }

        /// <summary>
        /// Like GetOrCreateGenericMethod, but keyed by the enumerable type while closing over its
        /// item type, for example key int[] with ToArray&lt;int&gt;.
        /// </summary>
        private static MethodInfo GetOrCreateGenericEnumerableMethod(
            Type enumerableType,
            Type enumerableItemsType,
            IDictionary<Type, MethodInfo> cachedMethodInfos,
            MethodInfo nonGenericMethodInfo)
        {
            if (cachedMethodInfos.ContainsKey(enumerableType))
            {
                return cachedMethodInfos[enumerableType];
            }

            cachedMethodInfos.Add(enumerableType, nonGenericMethodInfo.MakeGenericMethod(enumerableItemsType));

            return cachedMethodInfos[enumerableType];
        }

        /// <summary>
        /// Decides by the runtime type of the non-null side. A value type or string is compared
        /// with object Equals and gets no sub-results, so "abc" against "abc" is None and 3 against
        /// 4 is Changed. Returning true stops CompareObjects from treating a string as an
        /// enumerable of chars.
        /// </summary>
        private static bool TryCompareValueTypesOrStrings(object actual, object compare, ComparisonResult result)
        {
            if (((actual ?? compare).GetType().IsValueType) || ((actual ?? compare) is string))
            {
                if (actual == null)
                {
                    result.ChangeType = ChangeType.Added;
                }
                else if (compare == null)
                {
                    result.ChangeType = ChangeType.Deleted;
                }
                else
                {
                    result.ChangeType = Equals(actual, compare) ? ChangeType.None : ChangeType.Changed;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Pairs items by Equals rather than by position, and names each sub-result with a running
        /// index. Example: actual [a, b] and compare [b, c] give "0" a against null, "1" b against
        /// b, and "2" null against c.
        /// </summary>
        private void CompareItems(IEnumerable<object> actual, IList<object> compare, ComparisonResult result)
        {
            List<object> matchedItems = new List<object>();
            int index = 0;
            foreach (object actualItem in actual)
            {
                string name = index.ToString(CultureInfo.InvariantCulture);
                if (compare.Contains(actualItem))
                {
                    // An actual item found in compare is paired with the first equal compare item.
                    // Two equal actual items both pair with that same compare item.
                    this.compareServiceLogic.Compare(actualItem, compare[compare.IndexOf(actualItem)], result, name);
                    matchedItems.Add(actualItem);
                }
                else
                {
                    // An actual item with no equal in compare is compared against null, so its
                    // sub-result has no compare side.
                    this.compareServiceLogic.Compare(actualItem, null, result, name);
                }

                index++;
            }

            // The index continues from the actual pass and advances only for unmatched items. Any
            // compare item equal to a matched item is skipped, including extra duplicates.
            foreach (object compareItem in compare)
            {
                string name = index.ToString(CultureInfo.InvariantCulture);
                if (!matchedItems.Contains(compareItem))
                {
                    this.compareServiceLogic.Compare(null, compareItem, result, name);
                    index++;
                }
            }
        }

        private void TryCompareComplexTypes(object actual, object compare, ComparisonResult result)
        {
            // Reads only public instance properties without index parameters, taken from the
            // runtime type of the non-null side.
            IEnumerable<PropertyInfo> properties = (actual ?? compare).GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(property => property.GetIndexParameters().Length == 0);

            foreach (PropertyInfo property in properties)
            {
                object actualValue = actual == null ? null : property.GetValue(actual, null);
                // When the runtime types differ, a property whose declaring type compare does not
                // derive from is read as null on the compare side. This avoids the exception
                // PropertyInfo.GetValue raises for a target of the wrong type.
                object compareValue = compare == null || !property.DeclaringType.IsInstanceOfType(compare) ? null : property.GetValue(compare, null);
                this.compareServiceLogic.Compare(actualValue, compareValue, result, property.Name);
            }
        }

        private bool TryCompareEnumerableTypes(object actual, object compare, ComparisonResult result)
        {
            if ((actual ?? compare).GetType().GetInterface(typeof(IEnumerable).FullName) != null)
            {
                // Items are read from the result's ActualObject and CompareObject. A null side
                // becomes an empty list, so every item on the other side is paired with null.
                IEnumerable<object> actualItems = actual != null
                    ? ((IEnumerable)result.ActualObject).Cast<object>()
                    : new List<object>();
                IEnumerable<object> compareItems = compare != null
                    ? ((IEnumerable)result.CompareObject).Cast<object>()
                    : new List<object>();

                // Both sides are materialized as lists so CompareItems can use Contains and
                // IndexOf, and each source is enumerated only once.
                CompareItems(actualItems.ToList(), compareItems.ToList(), result);
                return true;
            }

            return false;
        }

        private bool TryMergeComplexTypes(MergeResult result, string propertyName)
        {
            // With a parent and the compare side selected, the whole object is replaced by the
            // compare object instead of being merged property by property. Otherwise its
            // sub-results are merged one by one.
            if ((result.ParentResult != null) && result.ComparisonResult.IsCompareSelected())
            {
                try
                {
                    result.ParentResult.ComparisonResult.ActualObject.SetProperty(propertyName, result.ComparisonResult.CompareObject);
                    return true;
                }
                catch (Exception exception)
                {
                    throw new MergeException("could not set property", exception, result);
                }
            }

            return MergeSubResults(result);
        }

        private bool MergeSubResults(MergeResult result)
        {
            // Returning false when there are no sub-results lets MergeObjects tell an unhandled
            // result from a merged one. Each sub-result is merged with this result as its parent.
            if (result.ComparisonResult.SubResults.Count == 0)
            {
                return false;
            }

            foreach (IComparisonResult subresult in result.ComparisonResult.SubResults)
            {
                this.compareServiceLogic.Merge(subresult, result);
            }

            return true;
        }

        private bool TryMergeEnumerableTypes(MergeResult result, string propertyName)
        {
            object actualObject = result.ComparisonResult.ActualObject;
            object compareObject = result.ComparisonResult.CompareObject;
            Type type = (actualObject ?? compareObject).GetType();
            // Value types and strings are excluded first because a string implements IEnumerable.
            // No null check is needed here, since TryMergeValueTypesOrStrings already returned for
            // two nulls.
            if (type.IsValueType || ((actualObject ?? compareObject) is string))
            {
                return false;
            }

            if (type.GetInterface(typeof(IEnumerable).FullName) != null)
            {
                Type itemsType = type.GetTypeOfEnumerableItems();
                if (itemsType == null)
                {
                    throw new InvalidOperationException(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "could not determine type of enumerable {0}",
                            result.ComparisonResult.DisplayName));
                }

                MethodInfo generic = GetOrCreateGenericMethod(
                    itemsType,
                    this.genericMergedEnumerableMethods,
                    this.createMergedEnumerableMethod);

                // Invoking returns only the lazy sequence. The sub-results' merge results are
                // filled in when the ToArray or ToList call below enumerates it.
                object mergedEnum = generic.Invoke(null, new object[] { result });
                // Arrays are checked before IList because arrays implement IList too. Any other
                // IList becomes a List<T> through ToList, and enumerables that are neither are
                // refused with a MergeException.
                if (type.IsArray)
                {
                    generic = GetOrCreateGenericEnumerableMethod(
                        type,
                        itemsType,
                        this.genericEnumerableMethods,
                        this.toArrayMethod);
                }
                else if (type.GetInterface(typeof(IList).FullName) != null)
                {
                    generic = GetOrCreateGenericEnumerableMethod(
                        type,
                        itemsType,
                        this.genericEnumerableMethods,
                        this.toListMethod);
                }
                else
                {
                    throw new MergeException(string.Format(CultureInfo.InvariantCulture, "Enumerable Type '{0}' is not supported yet.", itemsType), result);
                }

                mergedEnum = generic.Invoke(null, new object[] { mergedEnum });
                SetEnumerableProperty(result, mergedEnum, propertyName);

                return true;
            }

            return false;
        }
    }
}
