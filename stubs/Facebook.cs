// Stand-in for the Facebook SDK for Unity (Facebook.Unity): login always succeeds, the friends
// query answers with the Graph API JSON file named by FB_FRIENDS (none: no friends), and shares
// and app requests go through with a printed line.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public enum HttpMethod { GET }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppRequestResult : IResult { }

    class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        public static bool IsLoggedIn { get; private set; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = true;
            Debug.Log("Facebook: logged in");
            callback(new Result());
        }

        public static void LogOut() => IsLoggedIn = false;

        /// <summary>
        /// The query and method are ignored, so any Graph call gets the friends list, whereas the
        /// SDK sends the query to the Graph API and answers accordingly.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            var friends = Environment.GetEnvironmentVariable("FB_FRIENDS");
            if (!IsLoggedIn)
                callback(new Result { Error = "Not logged in" });
            else
                callback(new Result { RawResult = string.IsNullOrEmpty(friends) ? "{\"data\":[]}" : File.ReadAllText(friends) });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("Facebook: shared " + contentURL);
            callback(new Result());
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Debug.Log("Facebook: app request to " + string.Join(", ", to) + ": " + message);
            callback(new Result());
        }
    }
}
