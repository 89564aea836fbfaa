/*
 * Converts between protobuf-net messages and the framed byte packets sent over the socket. Read
 * maps a message number to a registered type, inflates the body with zlib when flagged, and
 * deserializes it into a packet that carries the handler's method. Write serializes an outgoing
 * message, deflates bodies over 1024 bytes and prepends the length, flag and message-number
 * header. Each failure in either direction yields null rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;
using zlib;

namespace UnityNetwork {
	public class MessageParse {
        private const int maxMsgCompressLen = 1024;
        public MessageData curMessageData;

        public MessageParse() {
            curMessageData = new MessageData();
        }

        /// <summary>
        /// An unregistered msgNo, a failed inflate or a failed deserialize all return null; data
        /// holds only the body that follows the header and message number.
        /// </summary>
        public NetPacketRecv Read(int msgNo, byte[] data, bool isCompress) {
            MessageType msgType = curMessageData.GetMsg(msgNo);
            if (msgType == null) {
                return null;
            }
            if (isCompress) {
                try {
                    data = MessageParse.DecompressData(data);
                }
                catch (Exception) {
                    return null;
                }
            }
            NetPacketRecv packet = new NetPacketRecv();
            packet.msgNo = msgNo;
            // Only the MethodInfo of the registered callback is kept, and exce invokes it with no
            // target object.
            packet.callBack = msgType.callback.Method;
            MemoryStream memStream = new MemoryStream(data);
            memStream.SetLength(data.Length);
            try {
                packet.obj = RuntimeTypeModel.Default.Deserialize(memStream, null, msgType.msgType);
            }
            catch (Exception) {
                return null;
            }
            return packet;
        }

        public static byte[] Write(NetPacketSend packet) {
            MemoryStream ms = new MemoryStream();
            try {
                Serializer.Serialize(ms, packet.obj);
            }
            catch (Exception) {
                return null;
            }
            byte[] retData = ms.ToArray();
            // Header layout: three bytes of totalLen, low byte first, where totalLen is the body
            // plus the two message-number bytes; then one compression flag byte, then the message
            // number and body. A 100-byte body gives totalLen 102, written as 102, 0, 0, for 106
            // used bytes.
            int totalLen = retData.Length + 2;//2 byte of msgNo
            byte compressFlag = 0;
            // Compression applies only above 1024 bytes; a body of exactly 1024 bytes is sent raw
            // with flag 0. After compressing, totalLen is recomputed from the compressed size.
            if (retData.Length > maxMsgCompressLen) {
                try {
                    retData = MessageParse.CompressData(retData);
                }
                catch (Exception) {
                    return null;
                }
                compressFlag = 1;
                totalLen = retData.Length + 2;
            }
            BytesStream bytesStream = new BytesStream(totalLen + 4 + 2);
            bytesStream.Write((byte)totalLen);
            bytesStream.Write((byte)(totalLen >> 8));
            bytesStream.Write((byte)(totalLen >> (8 * 2)));
            bytesStream.Write(compressFlag);
            bytesStream.Write((Int16)packet.msgNo);
            bytesStream.Write(retData);
            return bytesStream.GetUsedBytes();
        }

        public static byte[] DecompressData(byte[] datas) {
            MemoryStream sm = new MemoryStream(datas);
            ZInputStream inZStream = new ZInputStream(sm);
            List<byte> list = new List<byte>();
            byte[] buffer = new byte[4096];
            int len;
            List<byte> listBuffer = new List<byte>();
            // Each read copies the whole 4096-byte buffer into listBuffer and keeps only its first
            // len bytes, so a short final read adds no stale bytes.
            while ((len = inZStream.read(buffer, 0, 4096)) > 0) {
                listBuffer.AddRange(buffer);
                list.AddRange(listBuffer.GetRange(0, len));
                listBuffer.Clear();
            }
            return list.ToArray();
        }

        public static byte[] CompressData(byte[] datas) {
            MemoryStream msOut = new MemoryStream();
            ZOutputStream outZStream = new ZOutputStream(msOut, zlibConst.Z_DEFAULT_COMPRESSION);
            outZStream.Write(datas, 0, datas.Length);
            outZStream.finish();
            outZStream.Close();
            return msOut.ToArray();
        }
    }

    public class NetPacketRecv {
        public int msgNo;
        public object obj;
        public MethodInfo callBack;

        /// <summary>
        /// Passes the decoded message as the only argument; a packet without a callback does
        /// nothing.
        /// </summary>
        public void exce() {
            if (callBack != null) {
                callBack.Invoke(null, new object[]{ obj });
            }
        }
    }

    public class NetPacketSend {
        public int msgNo;
        public object obj;
        public NetPacketSend(int msgNo, object obj) {
            this.msgNo = msgNo;
            this.obj = obj;
        }
    }
}
