/*
 * Holds one pointer operation for a command: the raw event args (null for the timer-sent Release),
 * the operation phase, and the IInputEventManager of the originating element. All three are fixed
 * at construction.
 */
namespace MELDARIA.M864D.EQCtrl
{
    using System.Windows.Input;
    using MELDARIA.UsabilityHelper;

    public class InputEventOperationCommandParam
    {
        public InputEventOperationCommandParam(InputEventArgs args, OperationKind kind, IInputEventManager man)
        {
            this.Args = args;
            this.OperationKind = kind;
            this.IEManager = man;
        }

        public InputEventArgs Args { get; private set; }
        public OperationKind OperationKind { get; private set; }
        public IInputEventManager IEManager { get; private set; }
    }
}
