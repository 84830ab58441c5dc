// Stand-in for System.Management (WMI), which Mono does not implement: only the members the
// suite calls. Win32_PhysicalMedia gives this machine's disks (the /sys/block devices) with their
// SerialNumber; other WMI classes have no instances here.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObject
    {
        internal readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public object this[string propertyName] { get { return m_values[propertyName]; } }

        public PropertyDataCollection Properties { get { return new PropertyDataCollection(this); } }
    }

    public class PropertyData
    {
        public object Value { get; internal set; }
    }

    public class PropertyDataCollection
    {
        private readonly ManagementObject m_owner;

        internal PropertyDataCollection(ManagementObject owner) { m_owner = owner; }

        public PropertyData this[string propertyName] { get { return new PropertyData { Value = m_owner[propertyName] }; } }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        internal readonly List<ManagementObject> m_items = new List<ManagementObject>();

        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public class ManagementClass
    {
        private readonly string m_path;

        public ManagementClass(string path) { m_path = path; }

        public ManagementObjectCollection GetInstances() { return Instances(m_path); }

        internal static ManagementObjectCollection Instances(string className)
        {
            var result = new ManagementObjectCollection();
            if (className.Equals("Win32_PhysicalMedia", StringComparison.OrdinalIgnoreCase) && Directory.Exists("/sys/block"))
            {
                foreach (var disk in Directory.GetDirectories("/sys/block").Where(d => Directory.Exists(Path.Combine(d, "device"))).OrderBy(d => d))
                {
                    var file = new[] { "serial", "device/serial" }.Select(f => Path.Combine(disk, f)).FirstOrDefault(File.Exists);
                    var media = new ManagementObject();
                    media.m_values["SerialNumber"] = file == null ? "" : File.ReadAllText(file).Trim();
                    result.m_items.Add(media);
                }
            }
            return result;
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string m_query;

        /// <summary>
        /// The query text is stored whole, but Get passes only its last space-separated word to the
        /// instance lookup. A WHERE clause or property list is therefore ignored, unlike WMI, which
        /// evaluates the full WQL query.
        /// </summary>
        public ManagementObjectSearcher(string queryString) { m_query = queryString; }

        /// <summary>Runs "SELECT * FROM class": the instances of the class named last.</summary>
        public ManagementObjectCollection Get() { return ManagementClass.Instances(m_query.Trim().Split(' ').Last()); }
    }
}
