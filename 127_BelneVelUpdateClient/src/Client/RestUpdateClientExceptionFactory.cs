/*
 * Turns a finished RestSharp response into the exception a caller should throw, or into null when
 * the call succeeded; the method name alone decides between the job and the general not-found
 * exception.
 */
using System;
using System.Net;
using RestSharp;

namespace BelneVel.Update.Client.Client
{
    /// <summary>
    /// Maps a service answer to the client's exceptions: no answer gives ServerNotFoundException,
    /// 404 on a job call UpdateJobNotFoundException and on any other call
    /// ResourceNotFoundException, 401/403 UnauthorizedAccessException, 5xx
    /// InternalServerErrorException. A success answer gives null.
    /// </summary>
    internal static class RestUpdateClientExceptionFactory
    {
        public static Exception Resolve(string methodName, IRestResponse response)
        {
            var status = (int)response.StatusCode;
            // A transport failure or a status of 0 means no HTTP answer arrived, and this is
            // reported before any status code is looked at.
            if (response.ResponseStatus != ResponseStatus.Completed || status == 0)
            {
                return new ServerNotFoundException(
                    $"The update service did not answer the call {methodName}: {response.ErrorMessage}", response.ErrorException);
            }

            // Any status below 400, such as 200 or 304, counts as success.
            if (status < 400) return null;

            var message = $"The call {methodName} failed with {status} ({response.StatusDescription}): {response.Content}";
            switch (response.StatusCode)
            {
                case HttpStatusCode.NotFound:
                    return IsJobCall(methodName) ? new UpdateJobNotFoundException(message) : new ResourceNotFoundException(message);
                case HttpStatusCode.Unauthorized:
                case HttpStatusCode.Forbidden:
                    return new UnauthorizedAccessException(message);
            }

            // The remaining codes split at 500: for example 503 gives
            // InternalServerErrorException, while 409 gives an ApiException carrying the status.
            return status >= 500 ? new InternalServerErrorException(message) : new ApiException(status, message);
        }

        private static bool IsJobCall(string methodName)
        {
            // The match is case-sensitive: "PatchUpdateJob" and "GetJobFiles" count as job calls,
            // but "getJobFiles" does not.
            return methodName.IndexOf("UpdateJob", StringComparison.Ordinal) >= 0 ||
                   methodName.StartsWith("GetJob", StringComparison.Ordinal);
        }
    }
}
