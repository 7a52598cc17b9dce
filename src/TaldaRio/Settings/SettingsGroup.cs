using System;
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;
using TaldaRio.Events;

namespace TaldaRio.Settings
{
    public interface ISettingsGroup
    {
        string Name { get; }
        Hashtable Serialize();
        void Deserailize(Hashtable hash);
    }

    /// <summary>
    /// Raised when a property of a settings group changes: the property's name and the group.
    /// </summary>
    public class BaseSettingsChangedEvent<T> : BaseEvent
    {
        public string Name { get; private set; }
        public T Value { get; private set; }

        public BaseSettingsChangedEvent(string name, T value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// A group of settings owned by a settings definition. The last initialized group of a type is
    /// its static instance; a change marks the definition dirty and raises TEvent.
    /// </summary>
    public abstract class SettingsGroup<TGroup, TEvent> : Hashable, ISettingsGroup
        where TGroup : SettingsGroup<TGroup, TEvent>
        where TEvent : BaseSettingsChangedEvent<TGroup>
    {
        protected static TGroup instance;

        private Action<ISettingsGroup> onChanged;

        public ISettingsGroup Initialize<TMeta>(SettingsDefinition<TMeta> definition) where TMeta : MetaData<TMeta>
        {
            onChanged = definition.NotifySettingsChanged;
            instance = (TGroup)this;
            return this;
        }

        protected void SetProperty<V>(string name, ref V field, V value)
        {
            field = value;
            onChanged(this);
            GlobalEventManager.Raise((TEvent)Activator.CreateInstance(typeof(TEvent), name, this));
        }

        /// <summary>
        /// The property name that the selected field's HashableField gives, else the member's name.
        /// </summary>
        protected string GetPropertyName<V>(Expression<Func<TGroup, V>> selector)
        {
            MemberInfo member = ((MemberExpression)selector.Body).Member;
            HashableFieldAttribute attribute = FieldAttribute(member);
            return attribute != null ? attribute.PropertyName : member.Name;
        }
    }
}
