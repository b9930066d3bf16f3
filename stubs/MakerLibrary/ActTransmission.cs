// Stand-in for the maker's shared library, server logging (ActTransmission.PostData, DataTransmission): a small working replacement written from its callers.
using System.Collections;
using System.Text;
using UnityEngine;

namespace ActTransmission
{
    /// <summary>One key/value pair sent to the server.</summary>
    public class PostData
    {
        internal string Key { get; private set; }
        internal int Value { get; private set; }

        public PostData(string key, int value)
        {
            Key = key;
            Value = value;
        }
    }

    public static class DataTransmission
    {
        // Endpoint under ServerExamination.BaseURL that receives the log form.
        private const string Endpoint = "log.php";

        /// <summary>
        /// Coroutine: posts the pairs as a form to BaseURL + "log.php" through WWW,
        /// waits for the answer and logs the outcome. A failure is only logged.
        /// </summary>
        public static IEnumerator LogToServer(PostData[] datas)
        {
            string url = ServerExamination.BaseURL + Endpoint;
            WWWForm form = new WWWForm();
            StringBuilder pairs = new StringBuilder();
            foreach (PostData data in datas)
            {
                form.AddField(data.Key, data.Value.ToString());
                if (pairs.Length > 0)
                    pairs.Append('&');
                pairs.Append(data.Key).Append('=').Append(data.Value);
            }
            Debug.Log("[transmission] post " + url + " " + pairs);

            using (WWW www = new WWW(url, form))
            {
                while (!www.isDone)
                    yield return null;
                if (string.IsNullOrEmpty(www.error))
                    Debug.Log("[transmission] ok: " + www.text);
                else
                    Debug.Log("[transmission] failed: " + www.error);
            }
        }
    }
}
