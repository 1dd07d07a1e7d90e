using System;
using System.Collections.Generic;
using System.Windows;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// ビューモデルからビューへメッセージを届ける。
    /// 受信側ビューは DataContext が送信元ビューモデルのときだけ受け取る。
    /// ビューは弱参照で保持するので、登録したままでも破棄される。
    /// </summary>
    public class Messenger
    {
        private static readonly Messenger _Instance = new Messenger();

        private class Registration
        {
            /// <summary>
            /// The weak reference lets the view be collected while it is still registered.
            /// </summary>
            public WeakReference Recipient;
            public Type MessageType;
            public Delegate Action;
        }

        private readonly List<Registration> _lstRegistration = new List<Registration>();

        public static Messenger Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// メッセージ受信処理を登録
        /// </summary>
        public void Register<TMessage>(FrameworkElement recipient, Action<TMessage> action)
            where TMessage : ViewModelMessage
        {
            lock (_lstRegistration)
            {
                // Duplicates are not checked, so registering the same action twice calls it twice.
                _lstRegistration.Add(new Registration { Recipient = new WeakReference(recipient), MessageType = typeof(TMessage), Action = action });
            }
        }

        /// <summary>
        /// DataContext が sender の登録先へメッセージを送る
        /// </summary>
        public void Send<TMessage>(object sender, TMessage message)
            where TMessage : ViewModelMessage
        {
            List<Action<TMessage>> lstAction = new List<Action<TMessage>>();
            lock (_lstRegistration)
            {
                // Entries whose view has been collected are pruned on each Send.
                _lstRegistration.RemoveAll(r => !r.Recipient.IsAlive);
                foreach (Registration r in _lstRegistration)
                {
                    FrameworkElement recipient = r.Recipient.Target as FrameworkElement;
                    // The message type must match exactly, so a derived message type does not
                    // reach registrations for its base type. DataContext must be the very sender
                    // object.
                    if (recipient != null && r.MessageType == typeof(TMessage) && object.ReferenceEquals(recipient.DataContext, sender))
                    {
                        lstAction.Add((Action<TMessage>)r.Action);
                    }
                }
            }
            // Actions run after the lock is released, so a handler can Register or Send again
            // without changing the list mid-loop.
            foreach (Action<TMessage> action in lstAction)
            {
                action(message);
            }
        }
    }
}
