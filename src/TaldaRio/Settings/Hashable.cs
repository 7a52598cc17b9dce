using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TaldaRio.Settings
{
    /// <summary>
    /// The name of a settings group: its key in the stored settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public string Name { get; private set; }

        public NameAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// Marks a class whose hashable fields are kept as settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SettingAttribute : Attribute
    {
    }

    /// <summary>
    /// A field stored under key, the value it takes when the key is missing, and the name of the
    /// property that exposes it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class HashableFieldAttribute : Attribute
    {
        public string Key { get; private set; }
        public object DefaultValue { get; private set; }
        public string PropertyName { get; private set; }

        public HashableFieldAttribute(string key, object defaultValue, string propertyName)
        {
            Key = key;
            DefaultValue = defaultValue;
            PropertyName = propertyName;
        }
    }

    /// <summary>
    /// An object whose HashableFields go to and from a Hashtable by their keys.
    /// </summary>
    public abstract class Hashable
    {
        /// <summary>
        /// The key of this object in the stored settings: its Name attribute, else its type's name.
        /// </summary>
        public string Name
        {
            get
            {
                NameAttribute attribute = (NameAttribute)Attribute.GetCustomAttribute(GetType(), typeof(NameAttribute));
                return attribute != null ? attribute.Name : GetType().Name;
            }
        }

        /// <summary>
        /// A T read from hash; a null hash gives null, or a T at its defaults when createIfNull.
        /// </summary>
        public static T CreateOrNull<T>(Hashtable hash, bool createIfNull) where T : Hashable
        {
            if (hash == null && !createIfNull)
            {
                return null;
            }
            T created = Activator.CreateInstance<T>();
            created.Deserailize(hash);
            return created;
        }

        public Hashtable Serialize()
        {
            Hashtable hash = new Hashtable();
            foreach (FieldInfo field in HashableFields())
            {
                hash[FieldAttribute(field).Key] = field.GetValue(this);
            }
            return hash;
        }

        /// <summary>
        /// Sets every field from hash; a missing key, or a null hash, gives the field's default.
        /// </summary>
        public void Deserailize(Hashtable hash)
        {
            foreach (FieldInfo field in HashableFields())
            {
                HashableFieldAttribute attribute = FieldAttribute(field);
                object value = hash != null && hash.ContainsKey(attribute.Key) ? hash[attribute.Key] : attribute.DefaultValue;
                field.SetValue(this, Convert.ChangeType(value, field.FieldType));
            }
        }

        protected static HashableFieldAttribute FieldAttribute(MemberInfo member)
        {
            return (HashableFieldAttribute)Attribute.GetCustomAttribute(member, typeof(HashableFieldAttribute));
        }

        private IEnumerable<FieldInfo> HashableFields()
        {
            return GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => FieldAttribute(f) != null);
        }
    }
}
