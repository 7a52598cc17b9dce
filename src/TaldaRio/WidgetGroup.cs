/*
 * A group relays three kinds of change to delegate subscribers: order in layer, rotation and
 * released child. Each notification passes the value remembered from the previous call together
 * with the new one, then stores the new value. On the first call the old value is the field's
 * default, or whatever oldFocus was set to.
 */
using UnityEngine;

namespace TaldaRio
{
    public class WidgetGroup : Node{
        public delegate void OnGroupOrderInLayerChangedDelegate(int old, int groupsCurrent, int propagationValue, OrderProgationMode mode);
        public delegate void OnGroupRotationChangedDelegate(Quaternion old, Quaternion current);
        public delegate void OnChildReleasedDelegate(GameObject old, GameObject current);

        public OnGroupOrderInLayerChangedDelegate OnGroupOrderInLayerChanged;

        public OnGroupRotationChangedDelegate OnGroupRotationChanged;

        public OnChildReleasedDelegate OnChildReleased;

        public enum OrderProgationMode
        {
            Increment = 0,
            Set
        }

        private int oldGroupOrderInLayer;
        private Quaternion oldRotation;
        public GameObject oldFocus;


        /// <summary>
        /// The stored rotation is updated even when no one is subscribed, so a later subscriber
        /// still gets the correct previous value.
        /// </summary>
        public void OnGroupRotationChangedNotification(Quaternion current)
        {
            if (OnGroupRotationChanged != null)
            {
                OnGroupRotationChanged(oldRotation, current);
            }

            oldRotation = current;
        }

        public void OnChildReleasedNotification(GameObject current)
        {
            if (OnChildReleased != null)
            {
                OnChildReleased(oldFocus, current);
            }

            oldFocus = current;
        }

        /// <summary>
        /// propagationValue and mode are only passed through; by default they are 1 and Increment.
        /// </summary>
        public void OnGroupOrderInLayerChangedNotification(int groupsCurrent, int propagationValue = 1, OrderProgationMode mode = OrderProgationMode.Increment)
        {
            if (OnGroupOrderInLayerChanged != null)
            {
                OnGroupOrderInLayerChanged(oldGroupOrderInLayer, groupsCurrent, propagationValue, mode);
            }

            oldGroupOrderInLayer = groupsCurrent;
        }

        /// <summary>
        /// Removing before adding keeps a handler from being subscribed twice, so repeated
        /// registration leaves exactly one.
        /// </summary>
        public void RegisterDelegate(OnChildReleasedDelegate onGroupChildReleased)
        {
            OnChildReleased -= onGroupChildReleased;
            OnChildReleased += onGroupChildReleased;
        }
    }
}
