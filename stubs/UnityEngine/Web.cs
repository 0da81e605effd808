// Stand-in for the Unity engine, not the engine itself: WWW posts its form for real, to the host
// that the setting WWW_BASE_URL names (this machine by default) instead of the url's own.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> answer;

        public WWW(string url, WWWForm form)
        {
            string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL") ?? "http://127.0.0.1:5080";
            answer = Post(baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery, form);
        }

        static async Task<string> Post(string url, WWWForm form)
        {
            HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }

        public bool isDone => answer.IsCompleted;

        public string text => answer.IsCompletedSuccessfully ? answer.Result : "";

        public string error => answer.IsFaulted ? answer.Exception.InnerException.Message : null;
    }
}
