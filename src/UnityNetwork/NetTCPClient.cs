/*
 * Runs one TCP connection with a background receive thread and a background send thread. The
 * constructor starts both threads, and each waits on its own event until a connection succeeds.
 * Connect begins an asynchronous connect; its callback clears the queues, allocates the receive
 * buffers, marks the client connected and wakes both threads. The receive thread splits the stream
 * into frames and queues decoded packets in NetPool, while the send thread writes queued packets
 * whenever NetPool signals. Close is reachable from either thread.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using ProtoBuf;
using UnityEngine;

namespace UnityNetwork {
    public class NetTCPClient {
        private Socket _socket;

        private Thread _sendThread;
        private Thread _recvThread;
        private AutoResetEvent _sendEvent;
        private AutoResetEvent _recvEvent;
        private BytesStream recvBuf;        //接受数据缓存模型
        private BytesStream recvStream;     //接受数据转换模型
        public NetPool curNetPool;
        /// <summary>
        /// Set only by ConnectionCallback and cleared only by Close; both worker loops test it to
        /// choose between working and waiting.
        /// </summary>
        private bool _isConnected;

        public MessageParse curMessageParse;
        public int _sendTimeout = 3;
        public int _revTimeout = 3;

        public NetTCPClient() {

            _recvEvent = new AutoResetEvent(false);
            // The threads start before curNetPool and curMessageParse are assigned; they see
            // _isConnected false and wait on their events, which only ConnectionCallback sets.
            _recvThread = new Thread(OnReceiveData);
            _recvThread.IsBackground = true;
            _recvThread.Start();
            _sendEvent = new AutoResetEvent(false);
            _sendThread = new Thread(onSendData);
            _sendThread.IsBackground = true;
            _sendThread.Start();
            curNetPool = new NetPool();
            curMessageParse = new MessageParse();
            _isConnected = false;
        }

        public bool isConnected {
            get {
                if (_socket == null || _socket.Connected == false || !_isConnected) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 连接
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        public bool Connect(string ip, int port) {
            // Returns true both when already connected and when a connect has only begun; success
            // shows only through isConnected after the callback runs.
            if (_socket != null && _socket.Connected) {
                return true;
            }
            else {
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                IPEndPoint ipep = new IPEndPoint(IPAddress.Parse(ip), port);
                _socket.BeginConnect(ipep, ConnectionCallback, _socket);
            }
            return true;
        }

        private void ConnectionCallback(IAsyncResult ar) {
            // A failed connect closes the socket it was begun on and changes no other state:
            // isConnected stays false.
            try {
                _socket.EndConnect(ar);
            }
            catch (Exception) {
                ((Socket)ar.AsyncState).Close();
                return;
            }
            //清空以前的
            curNetPool.CleanAll();
            //线程开始工作
            _isConnected = true;
            //初始化buffer
            recvBuf = new BytesStream(_socket.ReceiveBufferSize);
            recvStream = new BytesStream(_socket.ReceiveBufferSize);
            // Both worker threads are woken only after the receive buffers exist, and once woken
            // they see _isConnected true and start working.
            _recvEvent.Set();
            _sendEvent.Set();
        }

        private void OnReceiveData() {
            while (true) {
                if (_isConnected) {
                    recvNetData();
                }
                else {
                    _recvEvent.WaitOne();
                }
            }
        }

        private void recvNetData() {
            // The socket is copied to a local because Close on another thread can set _socket to
            // null mid-read; comparing the local with _socket tells whether this read still
            // belongs to the current connection.
            Socket socket = _socket;
            //判断SOCKET是否已关闭
            if (socket.Connected == false) {
                this.Close();
                return;
            }
            
            try {
                recvStream.Clear();
                int len = socket.Receive(recvStream.Buf); // blocking
                if (len <= 0) {
                    if (socket == _socket) {
                        this.Close();
                    }
                    return;
                }
                recvStream.Used = len;
                //把buff数据插入 模型
                recvBuf.Append(recvStream);
                // A frame needs more than 4 buffered bytes to read its header of a 3-byte length
                // and a 1-byte flag. The length counts the 2-byte message number plus the body, so
                // a length of 102 needs 102 more bytes before the message number and the 100-byte
                // body are read.
                while (recvBuf.bytesAvailable > 4 && _socket != null) {
                    //开始分包 int
                    int msgWholeLen = recvBuf.ReadInt24();//总长度.还包括 msgNo
                    bool compress = recvBuf.ReadByte() > 0;//是否压缩
                    // A length below 2 cannot hold the message number, so the stream is treated as
                    // corrupt and closed.
                    if (msgWholeLen < 2) {
                        this.Close();
                        return;
                    }
                    if (recvBuf.bytesAvailable >= msgWholeLen) {
                        int msgNo = recvBuf.ReadInt16();
                        //构造协议
                        NetPacketRecv packet = curMessageParse.Read(msgNo, recvBuf.ReadBytes(msgWholeLen - 2), compress);
                        //从此处开始放入 尽管消耗主线程的时间.防止多线程的出现. 一般包不大 10-20ms.
                        curNetPool.AddRecvPacket(packet); 
                        //包全部解析完了;
                        if (recvBuf.bytesAvailable == 0) {
                            // Clearing only when every byte is consumed keeps a trailing partial
                            // frame in place for the next Receive to complete.
                            recvBuf.Clear();
                        }
                    }
                    else {
                        // Rewinds over the 4 header bytes just read, so the whole frame is parsed
                        // again once more data arrives.
                        recvBuf.Pos -= 4;
                                         //退出.回头再读;
                        return;
                    }
                }
            }
            catch (Exception) {
                // A read that ends after Close belongs to the old socket, so a newer connection stays open.
                if (socket == _socket) {
                    this.Close();
                }
            }
        }

        private void onSendData() {
            while (true) {
                if (_isConnected) {
                    // Blocks until AddSendPacket signals, then sends every queued packet before
                    // waiting again.
                    curNetPool.sendEvent.WaitOne();
                    Socket socket = _socket;
                    // A closed or missing socket calls Close; the loop then finds _isConnected
                    // false and waits on _sendEvent until the next successful connect.
                    if (socket == null || socket.Connected == false) {
                        //出错
                        this.Close();
                    }
                    else {
                        NetPacketSend packet;
                        //发送
                        while ((packet = curNetPool.GetSendPacket()) != null) {
                            byte[] sendData = MessageParse.Write(packet);
                            if (sendData != null) {
                                // Blocking send. A failed Write was already skipped above; a
                                // failed send closes the connection.
                                try {
                                    socket.Send(sendData);
                                }
                                catch (Exception) {
                                    // A send that ends after Close belongs to the old socket, so a newer connection stays open.
                                    if (socket == _socket) {
                                        this.Close();
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
                else {
                    _sendEvent.WaitOne();
                }
            }
        }


        private void print(byte[] data) {
            String str = String.Empty;
            for (int i = 0; i < data.Length; ) {
                for (int j = 0; j < 5; j++) {
                    if (i < data.Length)
                        str = str + (data[i] + "\t");
                    else break;
                    i++;
                }
                str += "\n";
            }
        }


        public void retry() {
          
        }

        public void Close() {
            // Only the first call after a connect closes the socket; later calls, including ones
            // from either thread after a failure, do nothing.
            if (_isConnected) {
                _isConnected = false;
                if (_socket != null) {
                    _socket.Close();
                }
                _socket = null;
            }
        }

        public void Free() {
            // Thread.Abort throws on .NET; the background threads idle once the socket is closed.
            Close();
        }
    }
}
