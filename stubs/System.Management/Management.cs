// Stand-in for WMI (System.Management), whose searcher throws NotImplementedException under Mono.
// It answers only what WPFPerf's PerfInfos.ReadTotalRAM asks: the class Win32_MemoryArray, as one
// object whose EndingAddress is the last kilobyte address of this machine's memory counting from 0,
// read from /proc/meminfo at each query. Any other class has no object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class SelectQuery
    {
        public SelectQuery(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }
    }

    public class ManagementObjectSearcher
    {
        private readonly SelectQuery m_query;

        public ManagementObjectSearcher(SelectQuery query)
        {
            m_query = query;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> objects = new List<ManagementObject>();
            if (m_query.ClassName == "Win32_MemoryArray")
            {
                ManagementObject memoryArray = new ManagementObject();
                memoryArray["EndingAddress"] = MemTotalKB() - 1;
                objects.Add(memoryArray);
            }
            return new ManagementObjectCollection(objects);
        }

        private static long MemTotalKB()
        {
            foreach (string line in File.ReadAllLines("/proc/meminfo"))
            {
                // "MemTotal:       16318800 kB"
                string[] parts = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts[0] == "MemTotal")
                    return long.Parse(parts[1]);
            }
            throw new InvalidDataException("No MemTotal in /proc/meminfo");
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> m_objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            m_objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return m_objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { return m_properties[propertyName]; }
            internal set { m_properties[propertyName] = value; }
        }
    }
}
