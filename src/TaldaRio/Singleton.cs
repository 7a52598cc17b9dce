/*
 * Provides lazily created shared instances, one per type, where a flag type given as the second
 * type argument decides whether the instance registers with GameController for update and
 * late-update callbacks. The first read of Instance creates the object and runs Initialize, which
 * does that registration. InitializeStatic creates the instance the same way, or runs Initialize
 * again on one that already exists.
 */
#pragma warning disable 1591

using System;
using TaldaRio.Helpers.CrossPlatform;
using TaldaRio.UI.UITypes;

namespace TaldaRio
{
    /// <summary>
    /// The flag classes carry no data; only which of the two marker interfaces they implement
    /// matters.
    /// </summary>
    public abstract class SingletonFlag
    {
        protected SingletonFlag() { }

        public interface IFeatureLateUpdate { }
        public interface IFeatureUpdate { }
    }

    public class SingletonNoFeatures : SingletonFlag { }
    public class SingletonFeaturesUpdate : SingletonFlag, SingletonFlag.IFeatureUpdate { }
    public class SingletonFeaturesLateUpdate : SingletonFlag, SingletonFlag.IFeatureLateUpdate { }
    public class SingletonFeaturesAllUpdates : SingletonFlag, SingletonFlag.IFeatureUpdate, SingletonFlag.IFeatureLateUpdate { }

    /// <summary>
    /// Shorthand for a singleton with no update hooks.
    /// </summary>
    public class SingletonDefault<T> : Singleton<T, SingletonNoFeatures> where T : Singleton<T, SingletonNoFeatures>
    {
        
    }

    public abstract class Singleton<T, TFlag> : IUpdateHandler where T : Singleton<T, TFlag> where TFlag : SingletonFlag
    {
        private static T instance;
        public static bool NeedsInit;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // Creation and Initialize happen together on first access, so later reads
                    // return the same object without running Initialize again.
                    instance = Activator.CreateInstance<T>();
                    instance.Initialize();
                }
                return instance;
            }
        }

        public static T GetInstance()
        {
            return Instance;
        }

        public static void InitializeStatic()
        {
            bool existed = instance != null;
            T singleton = Instance;
            // The Instance getter initializes a singleton that it has just created; one made
            // before is initialized again.
            if (existed)
                singleton.Initialize();
        }

        protected virtual void Initialize()
        {
            // The flag type TFlag picks the hooks: SingletonFeaturesAllUpdates registers both the
            // update and the late-update callback.
            if (NeedsUpdate()) { GameController.RegisterUpdateCallback(this); }
            if (NeedsLateUpdate()) { GameController.RegisterUpdateCallback(this, true); }
        }

        /// <summary>
        /// Tests through IsAssignableFromX whether TFlag implements the marker;
        /// SingletonFeaturesUpdate and SingletonFeaturesAllUpdates implement IFeatureUpdate, while
        /// SingletonNoFeatures does not.
        /// </summary>
        private static bool NeedsUpdate()
        {
            return typeof(SingletonFlag.IFeatureUpdate).IsAssignableFromX(typeof(TFlag));
        }

        private static bool NeedsLateUpdate()
        {
            return typeof(SingletonFlag.IFeatureLateUpdate).IsAssignableFromX(typeof(TFlag));
        }

        /// <summary>
        /// The base versions of the update members throw NotImplementedException when called.
        /// </summary>
        public virtual void HandleUpdate()
        {
            throw new NotImplementedException();
        }

        public virtual void HandleLateUpdate()
        {
            throw new NotImplementedException();
        }

        public virtual int GetUpdateOrder()
        {
            throw new NotImplementedException();
        }

        public virtual bool CanUpdate()
        {
            throw new NotImplementedException();
        }
    }
}

#pragma warning restore 1591
