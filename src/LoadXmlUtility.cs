/*
 * Fetches a settings XML from the server and writes its values into the app's data settings. ILoad
 * can throttle itself to one fetch per minute using a timestamp in PlayerPrefs, and it reuses one
 * static XmlDocument. It waits on the request with a 10-second timeout and, on success, parses the
 * text and visits every data setting, reading "settings/" or "settings/game/" plus that setting's
 * key. Parse and lookup errors are only logged as warnings, so settings with a missing or empty
 * value keep their current value. IsLoadComplete is false while a load runs and is set true at the
 * end, whether or not the load succeeded.
 */
using System.Collections;
using System.Xml;
using System.IO;
using System;
using Act;

using Act.Extensions;
using UnityEngine;
using XML.Extensions;

public class LoadXmlUtility
{
    public delegate void SetSettings(XmlDocument document);
    public delegate void FaildSettings(string err);

    static XmlDocument doc;
    
    public static bool IsLoadComplete { get; private set; }
    public static bool IsTimeout { get; private set; }
    public static event Action OnLoadTimeout;
    public static IEnumerator ILoad(bool ischeck)
    {
        if(ischeck) { 
            var now = System.DateTime.Now;
            // The default timestamp lies far in the past, so the first checked call with no saved
            // time fetches.
            System.DateTime old = System.DateTime.Parse(PlayerPrefs.GetString("getSettingXmlTime", "01/01/2000 00:00:00"));
            // A negative result means the last fetch was under a minute ago; e.g. last fetch at
            // 12:00:30 and now 12:01:00 gives 12:00:00 < 12:00:30, so the fetch is skipped.
            int result = System.DateTime.Compare(System.DateTime.Now.AddMinutes(-1.0d), old);
            if(result < 0) {
                // サーバから取得しない
                XMLDebug.Log("LoadXml:dont update");
                yield break;
            }
            else {
                // サーバから取得する
                XMLDebug.Log("LoadXml:start update");
                // The timestamp is saved before the request, so a failed fetch still blocks
                // checked reloads for the next minute.
                PlayerPrefs.SetString("getSettingXmlTime", now.ToString());
            }
        }

        IsLoadComplete = false;
        if(doc == null) {
            doc = new XmlDocument();
            // A null resolver stops the document from resolving external resources while parsing.
            doc.XmlResolver = null;
        }
        string xmlurl = "init_and.php";
        string XMLFilePath = XMLExtension.StringBuild(ServerExamination.BaseURL, xmlurl, "?version=", "103");
        XMLDebug.Log("XMLFilePath------------>" + XMLFilePath);
        using(var www = new WWW(XMLFilePath)) {
            yield return ResponceCheckForTimeOutWWW(www, 10f);
            if(www.isDone) {
                if(string.IsNullOrEmpty(www.error) == true) {
                    XMLAnalysis(www.text);
                }
                else {
                    XMLDebug.LogError(www.error);
                }
            }
            else {
                XMLDebug.LogError("File Not Found");
            }
        }
        IsLoadComplete = true;
        yield return null;
    }
    public static IEnumerator ILoad()
    {
        yield return ILoad(false);
    }
    static IEnumerator ResponceCheckForTimeOutWWW(WWW www, float timeout)
    {
        float requestTime = Time.time;
        IsTimeout = false;
        // Time.time is scaled game time, so a lowered time scale lengthens the real timeout.
        while(!www.isDone) {
            if(Time.time - requestTime < timeout) {
                yield return null;
            }
            else {
                IsTimeout = true;
                XMLDebug.LogWarning("XML Timeout: " + www.url);
                if(OnLoadTimeout != null)
                    OnLoadTimeout();
                break;
            }
        }
        yield return null;
    }

    static void XMLAnalysis(string data)
    {
        try {
            doc.LoadXml(data);
            Success(doc);
        }
        catch(System.IO.IOException e) {
            var err = XMLExtension.StringBuild(@"LoadXML Err!!!" + "\n", e.Message);
            Faild(err);
        }
        catch(Exception e) {
            var err = XMLExtension.StringBuild(@"LoadXML Err!!!" + "\n", e.Message);
            Faild(err);
        }
    }

    static void Success(XmlDocument document)
    {
        // URL等の初期値をXMLのものに置き換え
        // 失敗したら初期値が使用される
        var datasettings = ActDataUtility.GetAssetData.GetDatas;
        for(int i = 0; i < datasettings.Length; ++i) {
            if(doc == null) {
                continue;
            }
            var data = datasettings[i];
            // Skips settings switched off for loading, settings keyed "None", and iOS-only
            // settings.
            if(data.LoadType == LOAD_TYPE.OFF || data.Key == "None") {
                continue;
            }
            if(data.DeviceType == Act.Extensions.DEVICE_TYPE.IOS) {
                continue;
            }
            // Setting-type entries sit directly under settings/, all others under settings/game/;
            // e.g. key "url" on a non-Setting entry is read from "settings/game/url".
            var valuepath = data.DataType == ActDataType.Setting ? "settings/" : "settings/game/";
            var query = PublicMethod.StringBuild(valuepath, data.Key);
            var value = string.Empty;
            try {
                value = doc.StringParse(query);
            }
            catch(XmlException e) {
                var err = XMLExtension.StringBuild(@"SetValue Err!!!" + "\n", e.Message);
                Faild(err);
            }
            if(!string.IsNullOrEmpty(value)) {
                data.SetValue(value);
            }
        }
    }
    static void Faild(string err)
    {
        Debug.LogWarning(err);
    }

}
