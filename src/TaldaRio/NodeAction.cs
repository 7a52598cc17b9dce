/*
 * Timed actions on a Node. Step adds the elapsed time, turns it into progress from 0 to 1, eases
 * it through the Interpolator and passes it to Apply. Begin has to run before Step, because
 * OnBegin reads the start values from Target. Finish fires the OnFinish callbacks and is called by
 * whoever stepped the action to its end. The sequence and parallel actions begin, step and finish
 * their children themselves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
    /// <summary>
    /// A timed change of a node, run by Node.RunAction and stepped by Node.UpdateActions.
    /// </summary>
    public abstract class NodeAction
    {
        public delegate void OnFinishDelegate(NodeAction action);

        /// <summary>
        /// A multicast delegate: each call to OnFinish adds one more callback and replaces none.
        /// </summary>
        private OnFinishDelegate onFinish;
        private float elapsed;

        public Interpolator Interpolator { get; set; }
        public string Tag { get; private set; }
        public float Duration { get; private set; }
        protected Node Target { get; private set; }

        protected NodeAction(float duration)
        {
            Duration = duration;
            // Linear by default; subclasses and callers may swap it.
            Interpolator = new Interpolator();
        }

        public NodeAction OnFinish(OnFinishDelegate callback)
        {
            onFinish += callback;
            return this;
        }

        public NodeAction SetTag(string tag)
        {
            Tag = tag;
            return this;
        }

        /// <summary>
        /// Starts (or restarts) the action on a node, from the node's current state.
        /// </summary>
        public virtual void Begin(Node target)
        {
            Target = target;
            // Resetting elapsed makes a restarted action run its full duration again.
            elapsed = 0f;
            OnBegin();
        }

        /// <summary>
        /// Advances the action; true once it has reached its end.
        /// </summary>
        public virtual bool Step(float deltaSeconds)
        {
            elapsed += deltaSeconds;
            // A duration of 0 or less finishes in the first Step. With a duration of 0.5 and 0.2
            // elapsed, progress is 0.4.
            float progress = Duration <= 0f ? 1f : Mathf.Clamp01(elapsed / Duration);
            // The last Apply gets exactly 1, so the action ends on its target whatever the
            // interpolator returns.
            Apply(progress >= 1f ? 1f : Interpolator.Interpolate(progress));
            return progress >= 1f;
        }

        public void Finish()
        {
            if (onFinish != null)
            {
                onFinish(this);
            }
        }

        protected virtual void OnBegin() { }

        protected abstract void Apply(float progress);
    }

    public class NodeActionDelay : NodeAction
    {
        /// <summary>
        /// Applies nothing; it only takes time, for example as a pause inside a sequence.
        /// </summary>
        public NodeActionDelay(float duration) : base(duration) { }

        protected override void Apply(float progress) { }
    }

    public class NodeActionInvoke : NodeAction
    {
        private readonly System.Action action;

        /// <summary>
        /// A zero duration means the first Step applies, and so invokes, the action once and
        /// reports the action finished.
        /// </summary>
        public NodeActionInvoke(System.Action action) : base(0f)
        {
            this.action = action;
        }

        protected override void Apply(float progress)
        {
            action();
        }
    }

    /// <summary>
    /// Scales x, y and z to one value; world says the value is the wanted world (lossy) scale.
    /// </summary>
    public class NodeActionScaleTo : NodeAction
    {
        private readonly float scale;
        private readonly bool world;
        private Vector3 from;
        private Vector3 to;

        public NodeActionScaleTo(float duration, float scale, bool world = false) : base(duration)
        {
            this.scale = scale;
            this.world = world;
        }

        protected override void OnBegin()
        {
            Transform tr = Target.transform;
            from = tr.localScale;
            to = new Vector3(scale, scale, scale);
            if (world && tr.parent != null)
            {
                Vector3 parentScale = tr.parent.lossyScale;
                to = new Vector3(scale / parentScale.x, scale / parentScale.y, scale / parentScale.z);
            }
        }

        protected override void Apply(float progress)
        {
            // LerpUnclamped lets an overshooting interpolator such as ElasticIn go past the start
            // and end values.
            Target.transform.localScale = Vector3.LerpUnclamped(from, to, progress);
        }
    }

    /// <summary>
    /// Moves to a position; world says the position is in world space, not local.
    /// </summary>
    public class NodeActionMoveTo : NodeAction
    {
        protected readonly Vector3 position;
        protected readonly bool world;
        protected Vector3 from;

        public NodeActionMoveTo(float duration, Vector3 position, bool world = false, Interpolator interpolator = null) : base(duration)
        {
            this.position = position;
            this.world = world;
            // A null interpolator keeps the linear default.
            if (interpolator != null)
            {
                Interpolator = interpolator;
            }
        }

        protected override void OnBegin()
        {
            // The start is read in the same space that SetPosition writes to.
            from = world ? Target.transform.position : Target.transform.localPosition;
        }

        protected override void Apply(float progress)
        {
            // Goal is read on each step, so a subclass can derive the end from the start.
            SetPosition(Vector3.LerpUnclamped(from, Goal(), progress));
        }

        protected virtual Vector3 Goal()
        {
            return position;
        }

        protected void SetPosition(Vector3 value)
        {
            if (world)
            {
                Target.transform.position = value;
            }
            else
            {
                Target.transform.localPosition = value;
            }
        }
    }

    /// <summary>
    /// Moves along the chosen axes of the local position only; the others keep their value.
    /// </summary>
    public class NodeActionMoveToAxis : NodeActionMoveTo
    {
        private readonly bool x;
        private readonly bool y;
        private readonly bool z;

        public NodeActionMoveToAxis(float duration, Vector3 position, bool x, bool y, bool z) : base(duration, position)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        protected override Vector3 Goal()
        {
            // Axes that are not chosen keep their start value. From (1,2,3) to (5,5,5) with only x
            // chosen, the goal is (5,2,3). The base gets no world flag, so this moves the local
            // position.
            return new Vector3(x ? position.x : from.x, y ? position.y : from.y, z ? position.z : from.z);
        }
    }

    /// <summary>
    /// Fades the alpha of every sprite and label of the node's tree to a value.
    /// </summary>
    public class NodeActionAlphaTo : NodeAction
    {
        private readonly float alpha;
        /// <summary>
        /// These are parallel lists: starts[i] is the alpha that targets[i] had at Begin.
        /// </summary>
        private readonly List<Component> targets = new List<Component>();
        private readonly List<float> starts = new List<float>();

        public NodeActionAlphaTo(float duration, float alpha) : base(duration)
        {
            this.alpha = alpha;
        }

        protected override void OnBegin()
        {
            targets.Clear();
            starts.Clear();
            // Inactive renderers are included; only those that GetColor recognizes are kept.
            foreach (Renderer renderer in Target.GetComponentsInChildren<Renderer>(true))
            {
                Color color;
                if (GetColor(renderer, out color))
                {
                    targets.Add(renderer);
                    starts.Add(color.a);
                }
            }
        }

        protected override void Apply(float progress)
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                Color color;
                // A target destroyed since Begin compares equal to null and is skipped.
                if (targets[i] != null && GetColor(targets[i], out color))
                {
                    // From a start of 1 toward 0, a progress of 0.25 gives an alpha of 0.75.
                    color.a = starts[i] + (alpha - starts[i]) * progress;
                    SetColor(targets[i], color);
                }
            }
        }

        private static bool GetColor(Component target, out Color color)
        {
            SpriteRenderer sprite = target as SpriteRenderer;
            tk2dBaseSprite tkSprite = target as tk2dBaseSprite;
            tk2dTextMesh label = target as tk2dTextMesh;
            // The types are tried in this order; any other component gives false and white.
            color = sprite != null ? sprite.color : tkSprite != null ? tkSprite.color : label != null ? label.color : Color.white;
            return sprite != null || tkSprite != null || label != null;
        }

        private static void SetColor(Component target, Color color)
        {
            if (target is SpriteRenderer) ((SpriteRenderer)target).color = color;
            else if (target is tk2dBaseSprite) ((tk2dBaseSprite)target).color = color;
            else if (target is tk2dTextMesh) ((tk2dTextMesh)target).color = color;
        }
    }

    public class NodeActionFadeOut : NodeActionAlphaTo
    {
        public NodeActionFadeOut(float duration) : base(duration, 0f) { }
    }

    /// <summary>
    /// Runs its actions one after the other; instant ones finish in the same step.
    /// </summary>
    public class NodeActionSequence : NodeAction
    {
        private readonly NodeAction[] actions;
        private int current;

        /// <summary>
        /// The base duration is unused, because Step is overridden.
        /// </summary>
        public NodeActionSequence(params NodeAction[] actions) : base(0f)
        {
            this.actions = actions;
        }

        public override void Begin(Node target)
        {
            base.Begin(target);
            // Resetting current lets a restarted sequence run again from its first child.
            current = 0;
            if (actions.Length > 0)
            {
                actions[0].Begin(target);
            }
        }

        public override bool Step(float deltaSeconds)
        {
            while (current < actions.Length)
            {
                if (!actions[current].Step(deltaSeconds))
                {
                    return false;
                }
                actions[current].Finish();
                // Only the first child that finishes uses the frame's time. Later children begin
                // and step with 0, so instant ones finish now, while timed ones only apply their
                // start. For Delay(1) then Invoke, a step of 1.2 ends the delay and invokes at
                // once; the remaining 0.2 is dropped.
                deltaSeconds = 0f;
                if (++current < actions.Length)
                {
                    actions[current].Begin(Target);
                }
            }
            // An empty sequence finishes on its first step.
            return true;
        }

        protected override void Apply(float progress) { }
    }

    /// <summary>
    /// Runs its actions together; done when all of them are.
    /// </summary>
    public class NodeActionParallel : NodeAction
    {
        private readonly NodeAction[] actions;
        private readonly List<NodeAction> running = new List<NodeAction>();

        public NodeActionParallel(params NodeAction[] actions) : base(0f)
        {
            this.actions = actions;
        }

        public override void Begin(Node target)
        {
            base.Begin(target);
            // Refilling running lets a restarted parallel action run all its children again.
            running.Clear();
            running.AddRange(actions);
            for (int i = 0; i < actions.Length; ++i)
            {
                actions[i].Begin(target);
            }
        }

        public override bool Step(float deltaSeconds)
        {
            // Walking backward means RemoveAt does not skip the next child.
            for (int i = running.Count - 1; i >= 0; --i)
            {
                if (running[i].Step(deltaSeconds))
                {
                    running[i].Finish();
                    running.RemoveAt(i);
                }
            }
            // An empty set of actions finishes on the first step.
            return running.Count == 0;
        }

        protected override void Apply(float progress) { }
    }
}
