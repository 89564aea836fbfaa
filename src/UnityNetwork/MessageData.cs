using System;
using System.Collections.Generic;

namespace UnityNetwork {
    /// <summary>
    /// The message type and static handler registered for each msgNo of one connection.
    /// </summary>
    public class MessageData {
        private Dictionary<int, MessageType> msgs = new Dictionary<int, MessageType>();

        public void RegHandle<T>(int msgNo, Action<T> handler) {
            msgs[msgNo] = new MessageType(typeof(T), handler);
        }

        /// <summary>
        /// Returns null when msgNo is not registered.
        /// </summary>
        public MessageType GetMsg(int msgNo) {
            MessageType msgType;
            msgs.TryGetValue(msgNo, out msgType);
            return msgType;
        }
    }

    public class MessageType {
        public Type msgType;
        public Delegate callback;

        public MessageType(Type msgType, Delegate callback) {
            this.msgType = msgType;
            this.callback = callback;
        }
    }
}
