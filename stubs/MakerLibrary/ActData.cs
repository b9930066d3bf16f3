// Stand-in for the maker's shared library, settings store (Act.ActData, Act.ActDataUtility and its entries): a small working replacement written from its callers.
using System.Globalization;

namespace Act
{
    /// <summary>Whether an entry is fetched from the server's settings XML.</summary>
    public enum LOAD_TYPE
    {
        OFF,
        LOAD,
    }

    /// <summary>Where an entry sits in the settings XML: Setting under settings/, Game under settings/game/.</summary>
    public enum ActDataType
    {
        Setting,
        Game,
    }

    /// <summary>One setting: a key, where and for which device it is fetched, and its current value.</summary>
    public class ActDataEntry
    {
        public readonly string Key;
        public readonly LOAD_TYPE LoadType;
        public readonly Extensions.DEVICE_TYPE DeviceType;
        public readonly ActDataType DataType;

        internal string Value { get; private set; }

        public ActDataEntry(string key, LOAD_TYPE loadType, Extensions.DEVICE_TYPE deviceType, ActDataType dataType, string value)
        {
            Key = key;
            LoadType = loadType;
            DeviceType = deviceType;
            DataType = dataType;
            Value = value;
        }

        public void SetValue(string value)
        {
            Value = value;
        }
    }

    /// <summary>The table of settings entries.</summary>
    public class ActDataAsset
    {
        private readonly ActDataEntry[] datas;

        public ActDataAsset(ActDataEntry[] datas)
        {
            this.datas = datas;
        }

        public ActDataEntry[] GetDatas
        {
            get { return datas; }
        }
    }

    public static class ActDataUtility
    {
        // Plain defaults; LoadXmlUtility overwrites them from the server's settings XML
        // (settings/reviewurl, settings/game/<key> for the others).
        private static readonly ActDataAsset asset = new ActDataAsset(new ActDataEntry[]
        {
            new ActDataEntry("tool_top", LOAD_TYPE.LOAD, Extensions.DEVICE_TYPE.ALL, ActDataType.Game, "0"),
            new ActDataEntry("tool_bottom", LOAD_TYPE.LOAD, Extensions.DEVICE_TYPE.ALL, ActDataType.Game, "0"),
            new ActDataEntry("tool_bottom_ipad", LOAD_TYPE.LOAD, Extensions.DEVICE_TYPE.ALL, ActDataType.Game, "0"),
            new ActDataEntry("hint_mode", LOAD_TYPE.LOAD, Extensions.DEVICE_TYPE.ALL, ActDataType.Game, "0"),
            new ActDataEntry("reviewurl", LOAD_TYPE.LOAD, Extensions.DEVICE_TYPE.ALL, ActDataType.Setting, "https://example.invalid/review"),
        });

        public static ActDataAsset GetAssetData
        {
            get { return asset; }
        }

        internal static ActDataEntry Find(string key)
        {
            foreach (ActDataEntry entry in asset.GetDatas)
            {
                if (entry.Key == key)
                    return entry;
            }
            return null;
        }
    }

    /// <summary>Reads the current value of a setting by key.</summary>
    public static class ActData
    {
        /// <summary>The value as an integer; 0 for an unknown key or a value that is not a number.</summary>
        public static int GetInt(string key)
        {
            ActDataEntry entry = ActDataUtility.Find(key);
            int result;
            if (entry != null && int.TryParse(entry.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                return result;
            return 0;
        }

        /// <summary>The value as text; empty for an unknown key.</summary>
        public static string GetString(string key)
        {
            ActDataEntry entry = ActDataUtility.Find(key);
            return entry != null && entry.Value != null ? entry.Value : string.Empty;
        }
    }
}

namespace Act.Extensions
{
    /// <summary>Device an entry applies to.</summary>
    public enum DEVICE_TYPE
    {
        ALL,
        IOS,
    }
}
