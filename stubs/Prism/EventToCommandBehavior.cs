// Stand-in for Prism.Forms written for this project: runs a command when an event of the element is raised.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    /// <summary>Executes Command with CommandParameter (or the event args when none) on the named event.
    /// Behaviors don't inherit BindingContext, so the element's BindingContext is copied.</summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(
            nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
            propertyChanged: (bindable, oldValue, newValue) => ((EventToCommandBehavior)bindable).Subscribe());

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        private static readonly MethodInfo HandlerMethod =
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEventRaised), BindingFlags.NonPublic | BindingFlags.Instance);

        private VisualElement _element;
        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _element = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            Subscribe();
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            _element = null;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnElementBindingContextChanged(object sender, EventArgs e) => BindingContext = _element?.BindingContext;

        private void Subscribe()
        {
            Unsubscribe();
            if (_element == null || string.IsNullOrEmpty(EventName))
                return;
            _event = _element.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{_element.GetType().Name} has no event named '{EventName}'.");
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, HandlerMethod);
            _event.AddEventHandler(_element, _handler);
        }

        private void Unsubscribe()
        {
            if (_event != null && _element != null)
                _event.RemoveEventHandler(_element, _handler);
            _event = null;
            _handler = null;
        }

        /// <summary>
        /// Prism's own behavior also offers EventArgsParameterPath and EventArgsConverter. This
        /// stub has neither, so the command gets CommandParameter or else the raw event args.
        /// </summary>
        private void OnEventRaised(object sender, EventArgs e)
        {
            var parameter = CommandParameter ?? e;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
