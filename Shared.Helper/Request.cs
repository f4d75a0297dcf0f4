/*
 * Builds one JSON HTTP request against a base URL taken from the TRIAGE_API_URL environment
 * variable, with a fixed fallback. The constructor sets the method, content type and any
 * serialized body; Execute then fetches the reply and deserializes it into the caller's type.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Shared.Helper
{
    public class Request
    {
        private HttpWebRequest request;
        private string baseUrl = Environment.GetEnvironmentVariable("TRIAGE_API_URL") ?? "https://api.example/api/";

        public Request(string url, RequestType requestType, Object postObject = null)
        {
            // The URL is plain concatenation, so "cases/1" becomes baseUrl + "cases/1" with no
            // separator added.
            request = (HttpWebRequest)WebRequest.Create(baseUrl + url);

            request.ContentType = "application/json";
            request.Method = RequestTypeText.GetText(requestType);

            if (postObject != null)
            {
                var json = JsonConvert.SerializeObject(postObject);

                // Method and ContentType are set before this because opening the request stream
                // fixes the headers.
                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(json);
                }
            }
        }

        public T Execute<T>()
        {
            var response = (HttpWebResponse)request.GetResponse();

            using (var sr = new StreamReader(response.GetResponseStream()))
            {
                string text = sr.ReadToEnd();

                // Dates in the reply are parsed using nl-NL culture formats.
                return JsonConvert.DeserializeObject<T>(text,
                    new IsoDateTimeConverter[]
                    {
                    new IsoDateTimeConverter()
                    {
                        Culture = new System.Globalization.CultureInfo("nl-NL")
                    }
                    });
            }
        }
    }

    public enum RequestType
    {
        POST,
        GET,
        PUT,
        DELETE
    }
}
