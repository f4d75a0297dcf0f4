// Stand-in for Android: Android.Content (the context, its services and the preferences kept in a
// file in the app's data folder) and Android.Content.Res (the app's resources, read from the files
// it ships beside its assembly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }

    public abstract class Context
    {
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string VibratorService = "vibrator";

        private Resources resources;

        public Resources Resources => resources ?? (resources = new Resources());

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService:
                    return new InputMethodManager();
                case LayoutInflaterService:
                    return new LayoutInflater(this);
                case VibratorService:
                    return new Vibrator();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The mode is ignored. The store is the XML file shared_prefs/&lt;name&gt;.xml under the
        /// device's data folder.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(Path.Combine(Device.DataFolder, "shared_prefs", name + ".xml"));
        }
    }

    public interface ISharedPreferences
    {
        int GetInt(string key, int defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
    }

    /// <summary>
    /// Kept as Android keeps it: a map of typed entries in an XML file.
    /// </summary>
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly string path;
        private readonly Dictionary<string, XElement> changes = new Dictionary<string, XElement>();

        public SharedPreferences(string path)
        {
            this.path = path;
        }

        private XElement Map => File.Exists(path) ? XElement.Load(path) : new XElement("map");

        private string Value(string type, string key)
        {
            return Map.Elements(type).FirstOrDefault(e => (string)e.Attribute("name") == key)?.Attribute("value")?.Value;
        }

        /// <summary>
        /// Entries are matched by element type as well as by name. A key stored as a boolean
        /// therefore gives defValue here, whereas Android throws a ClassCastException.
        /// </summary>
        public int GetInt(string key, int defValue) => Value("int", key) is string value ? int.Parse(value) : defValue;

        public bool GetBoolean(string key, bool defValue) => Value("boolean", key) is string value ? bool.Parse(value) : defValue;

        public ISharedPreferencesEditor Edit() => new SharedPreferences(path);

        private ISharedPreferencesEditor Put(string type, string key, string value)
        {
            changes[key] = new XElement(type, new XAttribute("name", key), new XAttribute("value", value));
            return this;
        }

        public ISharedPreferencesEditor PutInt(string key, int value) => Put("int", key, value.ToString());

        public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put("boolean", key, value ? "true" : "false");

        public bool Commit()
        {
            var map = Map;
            map.Elements().Where(e => changes.ContainsKey((string)e.Attribute("name"))).Remove();
            map.Add(changes.Values);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            map.Save(path);
            return true;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }

    /// <summary>
    /// The orientation here is fixed at Portrait, unlike Android, where it follows the device's
    /// actual orientation.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Every activity of the app asks for portrait.
        /// </summary>
        public Orientation Orientation { get; } = Orientation.Portrait;
    }

    public class Resources
    {
        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        private static string folder;

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>
        /// Reads the ids of the app's Resource class, named by its ResourceDesignerAttribute, and
        /// notes where the app's files are: beside its assembly.
        /// </summary>
        internal static void Load(Assembly app)
        {
            names.Clear();
            ids.Clear();
            folder = Path.GetDirectoryName(app.Location);
            var designer = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
            foreach (var kind in designer.GetNestedTypes())
            {
                foreach (var field in kind.GetFields().Where(f => f.IsLiteral))
                {
                    var key = kind.Name.ToLower() + "/" + field.Name;
                    names[(int)field.GetValue(null)] = key;
                    ids[key] = (int)field.GetValue(null);
                }
            }
        }

        internal static int IdOf(string kind, string name)
        {
            return ids.TryGetValue(kind + "/" + name, out var id) ? id : throw new NotFoundException($"the app's Resource has no {kind} {name}");
        }

        /// <summary>
        /// The name of an id, as kind/name.
        /// </summary>
        internal static string KeyOf(int id)
        {
            return names.TryGetValue(id, out var key) ? key : throw new NotFoundException($"no resource has the id 0x{id:x8}");
        }

        internal static string NameOf(int id)
        {
            return KeyOf(id).Split('/')[1];
        }

        /// <summary>
        /// The file of a resource id in Resources/&lt;kind&gt;, whatever its extension.
        /// </summary>
        internal static string FileOf(int id)
        {
            var key = KeyOf(id).Split('/');
            var directory = Path.Combine(folder, "Resources", key[0]);
            var file = Directory.Exists(directory) ? Directory.GetFiles(directory, key[1] + ".*").FirstOrDefault() : null;
            return file ?? throw new NotFoundException($"the app ships no {key[0]} {key[1]}");
        }

        /// <summary>
        /// A value (string, style, …) from the app's Resources/values files.
        /// </summary>
        internal static XElement ValueOf(string kind, string name)
        {
            var directory = Path.Combine(folder, "Resources", "values");
            var values = Directory.Exists(directory) ? Directory.GetFiles(directory, "*.xml").SelectMany(f => XElement.Load(f).Elements(kind)) : Enumerable.Empty<XElement>();
            return values.FirstOrDefault(v => (string)v.Attribute("name") == name) ?? throw new NotFoundException($"the app ships no {kind} {name}");
        }

        internal static XElement Manifest()
        {
            return XElement.Load(Path.Combine(folder, "Properties", "AndroidManifest.xml"));
        }

        public Drawable GetDrawable(int id)
        {
            if (!KeyOf(id).StartsWith("drawable/"))
            {
                throw new NotFoundException($"{KeyOf(id)} is no drawable");
            }
            // This stub only checks that a file exists. The returned drawable holds just the
            // resource name, whereas Android loads the image.
            FileOf(id);
            return new Drawable(NameOf(id));
        }
    }
}
