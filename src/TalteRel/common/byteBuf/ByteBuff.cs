/*
 * Decodes values from a byte array by moving one shared read offset forward. Each multi-byte read
 * copies its bytes in reverse order into a temporary array, decodes that with BitConverter, and
 * then advances the offset by the value's size. A string is stored as a two-byte length followed
 * by that many UTF-8 bytes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TalteRel.common.byteBuf {

    /// <summary>
    /// Holds either a fixed array or a growable list. Length and GetBuffer use the array whenever
    /// it is set, and the reader only ever reads from the array.
    /// </summary>
    public abstract class ByteBuffBase {

        protected static readonly System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();

        protected int offset;
        protected byte[] bytes;
        protected List<byte> bytesDynamic;

        protected ByteBuffBase(byte[] bytes) {
            this.bytes = bytes;
        }

        protected ByteBuffBase(List<byte> bytesDynamic) {
            this.bytesDynamic = bytesDynamic;
        }

        public void SetOffset(int offset) {
            this.offset = offset;
        }

        public int Length() {
            if (bytes != null)
                return bytes.Length;
            return bytesDynamic.Count;
        }

        public byte[] GetBuffer() {
            if (bytes != null)
                return bytes;
            // ToArray builds a new array, so changes to the returned array do not reach the list.
            return bytesDynamic.ToArray();
        }

    }

    public class ByteBufReader : ByteBuffBase {

        public ByteBufReader(byte[] bytes, int offset = 0) : base(bytes) {
            this.offset = offset;
        }

        public byte ReadByte() {
            return bytes[offset++];
        }

        /// <summary>
        /// Takes count bytes starting at offset without moving it, and the callers advance it. For
        /// count 2, the bytes 0x01 0x02 become {0x02, 0x01}, which BitConverter on a little-endian
        /// host reads as 0x0102 = 258.
        /// </summary>
        private byte[] Reverse(int count) {
            byte[] b = new byte[count];
            int half = count/2;

            if (count % 2 == 1) {
                b[half + 1] = bytes[offset + half + 1];
            }
            
            for (int i = 0; i < half; i++) {
                b[i] = bytes[offset + count - 1 - i];
                b[count - 1 - i] = bytes[offset + i];
            }
            
            return b;
        }

        public short ReadShort() {
            short res = BitConverter.ToInt16(Reverse(2), 0);
            offset += 2;
            return res;
        }

        public ushort ReadUShort() {
            ushort res = BitConverter.ToUInt16(Reverse(2), 0);
            offset += 2;
            return res;
        }

        public int ReadInt() {
            int res = BitConverter.ToInt32(Reverse(4), 0);
            offset += 4;
            return res;
        }

        public uint ReadUInt() {
            uint res = BitConverter.ToUInt32(Reverse(4), 0);
            offset += 4;
            return res;
        }

        public float ReadFloat() {
            float res = BitConverter.ToSingle(Reverse(4), 0);
            offset += 4;
            return res;
        }

        /// <summary>
        /// The prefix counts bytes, not characters, so one string can hold at most 65535 encoded
        /// bytes.
        /// </summary>
        public string ReadString() {
            ushort len = ReadUShort();
            string res = utf8.GetString(bytes, offset, len);
            offset += len;
            return res;
        }



    }
   
}
