// Stand-in for the ShareFile API client library (vendor SDK, not served): only the members this code calls.
namespace ShareFile.Api.Client
{
    using System;
    using System.Collections.Generic;

    internal class Query<T> : IQuery<T>
    {
        private readonly Func<T> answer;

        private readonly List<string> expansions = new List<string>();

        public Query(Func<T> answer)
        {
            this.answer = answer;
        }

        public IQuery<T> Expand(string expandProperty)
        {
            this.expansions.Add(expandProperty);
            return this;
        }

        public T Execute() => this.answer();
    }
}
