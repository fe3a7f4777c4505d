// Stand-in for Blend's System.Windows.Interactivity: Behavior<T> and Interaction.Behaviors. A
// behaviour added to an element's Behaviors is attached to it at once (OnAttached runs with
// AssociatedObject set).
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        internal abstract void Attach(DependencyObject associatedObject);
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached() { }

        internal override void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }
    }

    public sealed class BehaviorCollection : Collection<Behavior>
    {
        private readonly DependencyObject _owner;

        internal BehaviorCollection(DependencyObject owner) { _owner = owner; }

        /// <summary>
        /// Removing a behaviour does not detach it here, where Blend's collection detaches it and
        /// calls OnDetaching.
        /// </summary>
        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }
    }

    public static class Interaction
    {
        private static readonly ConditionalWeakTable<DependencyObject, BehaviorCollection> Behaviors =
            new ConditionalWeakTable<DependencyObject, BehaviorCollection>();

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            return Behaviors.GetValue(obj, o => new BehaviorCollection(o));
        }
    }
}
