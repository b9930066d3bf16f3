/*
 * Downloads hint text files from the server's base URL, parses them into key/value pairs and
 * answers lookups by key plus a two-digit index. Init stores the stage id and starts a coroutine
 * that fetches each path in turn, waiting for one request to finish before starting the next. Each
 * successful response is split into chunks on the serialized separator strings, and every chunk of
 * the form key＝value is written into one shared dictionary. A later file overwrites earlier
 * entries that have the same key. GetData returns "None" for any key not loaded yet, so lookups
 * made before the downloads finish see only what has arrived so far.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

namespace EscapeSystem
{
    public class HintTextDL : MonoBehaviour
    {
        /// <summary>
        /// Separator strings handed to string.Split; each piece between them is treated as one hint
        /// entry.
        /// </summary>
        [SerializeField]
        protected List<string> splittags;
        protected Dictionary<string, string> datas = new Dictionary<string, string>();
        protected int stageid;
        public virtual Coroutine Init(int _stageid, params string[] paths)
        {
            stageid = _stageid;
            return TextDL(paths);
        }
        public string GetData(string subkey)
        {
            return GetData(subkey, stageid);
        }
        public string GetData(string subkey, int subindex)
        {
            var key = new StringBuilder();
            // Key is subkey, an underscore, then the index zero-padded to two digits; e.g. subkey
            // "hint" with index 5 gives "hint_05".
            key.Append(subkey).Append("_").Append(subindex.ToString("d2"));
            var result = "None";
            if(datas.ContainsKey(key.ToString())) {
                result = datas[key.ToString()];
            }
            return result;
        }
        public Coroutine TextDL(params string[] paths)
        {
            return StartCoroutine(_TextDL(paths));
        }
        IEnumerator _TextDL(params string[] paths)
        {
            for(int i = 0; i < paths.Length; ++i) {
                yield return StartCoroutine(ITextDL(paths[i]));
            }
        }
        IEnumerator ITextDL(string path)
        {
            var url = PublicMethod.StringBuild(ServerExamination.BaseURL, @"hint/", path, ".txt");
            using(var www = new WWW(url)) {
                yield return www;
                try {
                    // A request error skips parsing, and any parse exception is only logged, so
                    // entries already loaded stay in place.
                    if(www.isDone) {
                        if(string.IsNullOrEmpty(www.error)) {
                            DataDeserialize(www.text);
                        }
                    }
                }
                catch(Exception e) {
                    Debug.LogException(e);
                }
            }
        }
        protected virtual void DataDeserialize(string dldata)
        {
            var datastrs = dldata.Split(splittags.ToArray(), StringSplitOptions.None);
            for(int i = 0; i < datastrs.Length; ++i) {
                // Skips chunks shorter than two characters and chunks starting with "//", so such
                // lines act as comments in the file.
                if(datastrs[i].Length < 2 || (datastrs[i][0] == '/' && datastrs[i][1] == '/'))
                    continue;
                var key = new StringBuilder();
                key.Append("hint_").Append(stageid.ToString("d2"));
                var tmpkey = key.ToString();
                var tmpval = "None";
                // Split on the full-width '＝'; text after a second one is dropped. A chunk without
                // it adds "None" under hint_NN for the current stage, but never over a loaded hint.
                var parts = datastrs[i].Split('＝');
                if(parts != null && parts.Length >= 2) {
                    // Line breaks around the separator would otherwise end up inside the key and
                    // break exact lookups.
                    tmpkey = parts[0].Replace("\r", string.Empty).Replace("\n", string.Empty);
                    tmpval = parts[1].TrimEnd('\n');
                    // The literal text "0x0A" inside a value is turned into a real newline.
                    tmpval = tmpval.Replace("0x0A", "\n");
                }
                if(!datas.ContainsKey(tmpkey)) {
                    datas.Add(tmpkey, tmpval);
                }
                else if(parts.Length >= 2) {
                    datas[tmpkey] = tmpval;
                }
            }
        }
        public void DataDebugLog()
        {
            Debug.Log("hint text load ok");
        }
    }
}
