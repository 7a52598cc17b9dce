using TaldaRio.Extensions;
using TaldaRio.UI.UITypes;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// A container shown over the scene: on start it scales in and opens for input, eating the
    /// input of what lies below and dimming it when applyDim is set. A Closable popup closes on a
    /// touch that no child takes and that ends outside it; closing runs OutroTween.
    /// </summary>
    public class Popup : WidgetContainer
    {
        public delegate void OnPreDestroyDelegate(Popup popup);

        /// <summary>
        /// Called once the outro has finished, just before the popup is destroyed.
        /// </summary>
        public OnPreDestroyDelegate OnPreDestroy;

        public float IntroAnimationDuration = 0.2f;
        public float OutroAnimationDuration = 0.3f;
        public bool Closable = true;

        protected bool applyDim = true;

        [System.NonSerialized]
        private GameObject dim;
        private bool closeTouch;

        /// <summary>
        /// The scene's camera, which gives the screen's extents.
        /// </summary>
        public tk2dCamera Cam
        {
            get { return tk2dCamera.Instance; }
        }

        protected override void OnStart()
        {
            base.OnStart();
            PreInit();

            EatInput = applyDim;
            if (applyDim && Cam != null)
                CreateDim();

            transform.localScale = Vector3.zero;
            RunAction(new NodeActionScaleTo(IntroAnimationDuration, 1f));
            EnableInput(true);
        }

        /// <summary>
        /// Called on start, before the popup is shown.
        /// </summary>
        public virtual void PreInit()
        {
        }

        /// <summary>
        /// A screen-wide translucent sprite just below the popup's lowest sorting order.
        /// </summary>
        private void CreateDim()
        {
            Texture2D tex = new Texture2D(1, 1);
            tex.SetPixel(0, 0, new Color(0, 0, 0, 0.5f));
            tex.Apply();

            dim = new GameObject(name + "_Dim");
            SpriteRenderer sprite = dim.AddComponent<SpriteRenderer>();
            sprite.sprite = Sprite.Create(tex, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1);
            sprite.sortingLayerName = gameObject.GetSortingLayer();
            sprite.sortingOrder = this.GetLowestSortingOrderInChildren() - 1;

            Rect screen = Cam.ScreenExtents;
            dim.transform.position = screen.center;
            dim.transform.localScale = new Vector3(screen.width, screen.height, 1);
        }

        protected override void OnTouchBegan(InputData input)
        {
            base.OnTouchBegan(input);
            closeTouch = Closable;
        }

        protected override void OnTouchEnded(InputData input)
        {
            base.OnTouchEnded(input);
            if (closeTouch && !gameObject.GetMaxBounds().Contains2D(input.TouchPos))
                Close();
            closeTouch = false;
        }

        /// <summary>
        /// Stops taking input and runs the outro, which destroys the popup.
        /// </summary>
        public void Close()
        {
            EnableInput(false);
            OutroTween();
        }

        /// <summary>
        /// Scales the popup away, then calls OnPreDestroy and destroys it.
        /// </summary>
        public virtual void OutroTween()
        {
            RunAction(new NodeActionSequence(new NodeActionScaleTo(OutroAnimationDuration, 0f), new NodeActionInvoke(() =>
            {
                if (OnPreDestroy != null)
                    OnPreDestroy(this);
                Destroy(gameObject);
            })));
        }

        protected override void OnDie()
        {
            base.OnDie();
            Utils.Destroy(dim);
        }
    }
}
