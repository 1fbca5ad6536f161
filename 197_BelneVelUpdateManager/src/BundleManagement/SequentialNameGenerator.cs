/*
 * Hands out numbered names of the form "<base name> <n>", using the lowest positive number not yet
 * taken, and tracks which numbers are taken. A name counts only if it is the base name's words,
 * compared case-insensitively, followed by one positive integer. When providers exist, each
 * IsReserved, Generate and Reserve call first rebuilds the taken set from them. Release removes a
 * number without refreshing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.BundleManagement
{
    internal class SequentialNameGenerator : INameGenerator
    {
        private const int InvalidNumber = 0;

        private readonly int expectedParts;
        private readonly IEnumerable<IReservedNameProvider> reservedNameProviders;
        private readonly SortedSet<int> reservedNumbers = new SortedSet<int>();
        private readonly string[] splitName;

        public SequentialNameGenerator(string name) : this(name, new List<IReservedNameProvider>())
        {
        }

        public SequentialNameGenerator(string name, IEnumerable<IReservedNameProvider> reservedNameProviders)
        {
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));

            Name = name;
            splitName = name.ToUpperInvariant().Split(' ');
            // The extra part is for the trailing number: base "New Bundle" has two words, so
            // exactly three space-separated parts are expected.
            expectedParts = splitName.Length + 1;
            this.reservedNameProviders = reservedNameProviders ?? throw new ArgumentNullException(nameof(reservedNameProviders));
        }

        public bool IsReserved(string name)
        {
            RefreshReservedNames();

            var number = ExtractNumber(name.ToUpperInvariant());
            return number != InvalidNumber && reservedNumbers.Contains(number);
        }

        public string Generate()
        {
            RefreshReservedNames();

            var number = CalculateNumber();
            return $"{Name} {number}";
        }

        public bool Reserve(string name)
        {
            RefreshReservedNames();

            return TryReserve(name);
        }

        public bool Release(string name)
        {
            var number = ExtractNumber(name.ToUpperInvariant());
            return number != InvalidNumber && reservedNumbers.Remove(number);
        }

        public string Name { get; }

        private int CalculateNumber()
        {
            // Picks the smallest free number and marks it taken in the same step; with {1, 2, 4}
            // taken this returns 3.
            var n = 1;
            while (!reservedNumbers.Add(n))
                n++;
            return n;
        }

        private int ExtractNumber(string caption)
        {
            if (string.IsNullOrWhiteSpace(caption)) return InvalidNumber;

            var parts = caption.Split(' ');
            var numIndex = parts.Length - 1;
            var name = new string[parts.Length];
            parts.CopyTo(name, 0);
            Array.Resize(ref name, numIndex);
            // "new bundle 7" becomes NEW, BUNDLE, 7 and yields 7. A doubled space adds an empty
            // part and breaks the count, and zero or a negative number gives InvalidNumber.
            if (parts.Length != expectedParts || !name.SequenceEqual(splitName)) return InvalidNumber;
            if (!int.TryParse(parts[parts.Length - 1], out var number)) return InvalidNumber;
            return number < 0 ? InvalidNumber : number;
        }

        private void RefreshReservedNames()
        {
            // With no providers the set is left alone, so numbers from Generate and Reserve
            // persist. Otherwise the set is rebuilt, dropping any number no provider reports.
            if (!reservedNameProviders.Any()) return;

            reservedNumbers.Clear();
            foreach (var provider in reservedNameProviders)
            foreach (var name in provider.GetReservedNames())
                TryReserve(name);
        }

        private bool TryReserve(string name)
        {
            var number = ExtractNumber(name.ToUpperInvariant());
            return number != InvalidNumber && reservedNumbers.Add(number);
        }
    }
}
