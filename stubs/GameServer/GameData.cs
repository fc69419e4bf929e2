// Stand-in for the game server's game data (what SyncStorage 148 sends): read from the plain data file
// Resources/GameData.txt (its format is described at its top). Each row names a storage item class of the
// game (Common.Models...), a storage key class and the key's arguments, then the item's fields as text; the
// row is turned into bytes by the item's own Init(string[]) and sent under its key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Obravel.Storage;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        static Dictionary<long, object> gameData;
        static int gameDataVersion;

        // The version of the game data (the file's "version" line).
        public static int GameDataVersion
        {
            get { LoadGameData(); return gameDataVersion; }
        }

        // Storage key -> bytes, as SyncStorageResponse.Updated carries them.
        public static Dictionary<long, object> GameDataRows()
        {
            LoadGameData();
            return new Dictionary<long, object>(gameData);
        }

        public static string GameDataFile()
        {
            string shipped = Path.Combine(AppContext.BaseDirectory, "Resources", "GameData.txt");
            if (File.Exists(shipped)) return shipped;
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "Resources", "GameData.txt");
                    if (File.Exists(candidate)) return candidate;
                }
            }
            return null;
        }

        static void LoadGameData()
        {
            if (gameData != null) return;
            gameData = new Dictionary<long, object>();
            gameDataVersion = 1;
            string file = GameDataFile();
            if (file == null)
            {
                UnityEngine.Debug.LogWarning("[GameServer] Resources/GameData.txt not found: no game data");
                return;
            }
            int lineNumber = 0;
            foreach (string raw in File.ReadAllLines(file))
            {
                lineNumber++;
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                string[] cells = line.Split('\t');
                if (cells[0] == "version")
                {
                    gameDataVersion = int.Parse(cells[1], CultureInfo.InvariantCulture);
                    continue;
                }
                try
                {
                    StorageKey key = MakeKey(cells[1], cells[2]);
                    var item = (BaseStorageItem)Activator.CreateInstance(GameType(cells[0], typeof(BaseStorageItem)));
                    item.Init(cells.Skip(3).ToArray());
                    gameData[key.Key] = item.GetBytes();
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError("[GameServer] GameData.txt line " + lineNumber + ": " + ex.Message);
                }
            }
        }

        static Type GameType(string name, Type baseType)
        {
            foreach (Type t in typeof(GameServer).Assembly.GetTypes())
                if (t.Name == name && baseType.IsAssignableFrom(t) && !t.IsAbstract) return t;
            throw new Exception("no class " + name);
        }

        // The key class built from its constructor that takes as many arguments as given ("-" for none).
        static StorageKey MakeKey(string keyClass, string args)
        {
            Type type = GameType(keyClass, typeof(StorageKey));
            string[] values = args == "-" || args.Length == 0 ? new string[0] : args.Split(',');
            foreach (ConstructorInfo ctor in type.GetConstructors())
            {
                ParameterInfo[] ps = ctor.GetParameters();
                if (ps.Length != values.Length) continue;
                var converted = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    Type pt = ps[i].ParameterType;
                    converted[i] = pt.IsEnum ? Enum.Parse(pt, values[i].Trim(), true) : Convert.ChangeType(values[i].Trim(), pt, CultureInfo.InvariantCulture);
                }
                return (StorageKey)ctor.Invoke(converted);
            }
            throw new Exception("no constructor of " + keyClass + " with " + values.Length + " arguments");
        }
    }
}
