/*
 * Holds two queues shared between threads: received packets waiting for the consumer and outgoing
 * packets waiting for the send thread. Each queue is guarded by locking the queue itself, and
 * enqueuing a send also signals sendEvent.
 */
using System.Collections.Generic;
using System.Threading;

namespace UnityNetwork {
    public class NetPool {
        /// <summary>
        ///send msg event
        /// </summary>
        public AutoResetEvent sendEvent = new AutoResetEvent(false);

        /// <summary>
        /// recv msg list
        /// </summary>
        private Queue<NetPacketRecv> recvPacketPool = new Queue<NetPacketRecv>();

        /// <summary>
        /// send msg list
        /// </summary>
        private Queue<NetPacketSend> sendPacketPool = new Queue<NetPacketSend>();

        public NetPool() {

        }

        internal void AddRecvPacket(NetPacketRecv packet) {
            lock (recvPacketPool) {
                recvPacketPool.Enqueue(packet);
            }
        }

        /// <summary>
        /// Returns null when the queue is empty, so a caller can poll without blocking.
        /// </summary>
        internal NetPacketRecv GetRecvPacket() {
            lock (recvPacketPool) {
                if (recvPacketPool.Count == 0) {
                    return null;
                }
                return recvPacketPool.Dequeue();
            }
        }

        /// <summary>
        /// Called when a new connection completes, so anything queued before then is discarded.
        /// </summary>
        internal void CleanAll() {
            lock (sendPacketPool) {
                sendPacketPool.Clear();
            }
            lock (recvPacketPool) {
                recvPacketPool.Clear();
            }
        }

        internal void AddSendPacket(int msgNo, object obj) {
            lock (sendPacketPool) {
                sendPacketPool.Enqueue(new NetPacketSend(msgNo, obj));
            }
            // Signalled after the lock is released; the send thread drains the whole queue on each
            // wake, so several Sets merging into one signal leave no packet behind.
            sendEvent.Set();
        }

        internal NetPacketSend GetSendPacket() {
            NetPacketSend packet = null;
            lock (sendPacketPool) {
                if (sendPacketPool.Count == 0) {
                    return null;
                }
                packet = sendPacketPool.Dequeue();
            }
            return packet;
        }
    }
}
