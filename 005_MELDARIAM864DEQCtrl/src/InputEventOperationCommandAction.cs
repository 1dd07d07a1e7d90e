/*
 * Lets XAML triggers send pointer operations to a command. When the trigger fires, the event args,
 * the configured operation kind and the input event manager are wrapped in an
 * InputEventOperationCommandParam and passed to Command.
 */
namespace MELDARIA.M864D.EQCtrl
{
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using MELDARIA.UsabilityHelper;

    public class InputEventOperationCommandAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Registered as dependency properties so each can be set by binding in XAML.
        /// </summary>
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(InputEventOperationCommandAction), new UIPropertyMetadata(null));
        public static readonly DependencyProperty OpeKindProperty = DependencyProperty.Register("OpeKind", typeof(OperationKind), typeof(InputEventOperationCommandAction), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IEManagerProperty = DependencyProperty.Register("IEManager", typeof(IInputEventManager), typeof(InputEventOperationCommandAction), new UIPropertyMetadata(null));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public OperationKind OpeKind
        {
            get { return (OperationKind)GetValue(OpeKindProperty); }
            set { SetValue(OpeKindProperty, value); }
        }

        public IInputEventManager IEManager
        {
            get { return (IInputEventManager)GetValue(IEManagerProperty); }
            set { SetValue(IEManagerProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // A trigger parameter that is not an InputEventArgs becomes null Args.
            InputEventArgs RawEventArgs = parameter as InputEventArgs;

            // Command.Execute is called directly, without consulting CanExecute.
            Command.Execute(new InputEventOperationCommandParam(RawEventArgs, this.OpeKind, this.IEManager));
        }
    }
}
