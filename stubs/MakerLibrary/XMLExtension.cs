// Stand-in for the maker's shared library, XML helpers (XML.Extensions.XMLDebug, XMLExtension): a small working replacement written from its callers.
using System.Xml;
using UnityEngine;

namespace XML.Extensions
{
    public static class XMLDebug
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            Debug.LogError(message);
        }
    }

    public static class XMLExtension
    {
        public static string StringBuild(params string[] parts)
        {
            return string.Concat(parts);
        }

        /// <summary>
        /// The inner text of the node at <paramref name="path"/> (e.g. "settings/game/hint_mode").
        /// Throws XmlException when no node is there.
        /// </summary>
        public static string StringParse(this XmlDocument document, string path)
        {
            XmlNode node = document.SelectSingleNode(path);
            if (node == null)
                throw new XmlException("No node at " + path);
            return node.InnerText;
        }
    }
}
