using TaldaRio.UI.UITypes;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// A widget that is pressed (Selected, scaled up) while touched and fires OnTouched when the
    /// touch is released on it, unless it is disabled.
    /// </summary>
    public class Button : Widget
    {
        public delegate void OnTouchedDelegate(Button button);

        public OnTouchedDelegate OnTouched;

        private bool selected;
        private NodeAction scaleAction;

        public bool Disabled { get; private set; }

        /// <summary>
        /// The scale on awake; the pressed and released scales are relative to it.
        /// </summary>
        public Vector3 DefaultScale { get; private set; }

        /// <summary>
        /// Pressed; UpdateState shows each change.
        /// </summary>
        public bool Selected
        {
            get { return selected; }
            protected set
            {
                if (selected != value)
                {
                    selected = value;
                    UpdateState();
                }
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            DefaultScale = transform.localScale;
        }

        public void Enable(bool enable)
        {
            Disabled = !enable;
        }

        public void SetSprite(string spriteName)
        {
            GetComponent<tk2dSprite>().SetSprite(spriteName);
        }

        public override void OnTouchBegan(InputData input)
        {
            base.OnTouchBegan(input);
            Selected = !Disabled;
        }

        public override void OnTouchEnded(InputData input)
        {
            base.OnTouchEnded(input);
            Selected = false;

            if (!Disabled && ContainsPoint(input.TouchPos) && OnTouched != null)
                OnTouched(this);
        }

        /// <summary>
        /// Scales up while Selected and back down otherwise.
        /// </summary>
        public virtual void UpdateState()
        {
            if (scaleAction != null)
                StopAction(scaleAction);

            scaleAction = Selected ? GetScaleUpAction() : GetScaleDownAction();
            RunAction(scaleAction);
        }

        protected virtual NodeAction GetScaleUpAction()
        {
            return new NodeActionScaleTo(0.1f, 1.1f * DefaultScale.x);
        }

        protected virtual NodeAction GetScaleDownAction()
        {
            return new NodeActionScaleTo(0.1f, DefaultScale.x);
        }
    }
}
