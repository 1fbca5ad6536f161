/*
 * Immutable pair of an HTTP method and a description of one service operation.
 */
using System.Net.Http;

namespace BelneVel.Update.Client.Model
{
    public class ServiceOperation
    {
        public ServiceOperation(HttpMethod method, string description)
        {
            Method = method;
            Description = description;
        }

        public HttpMethod Method { get; }

        public string Description { get; }
    }
}
