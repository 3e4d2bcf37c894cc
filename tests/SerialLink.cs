using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

namespace LANSAVAN.SLCP.Tests
{
    /// <summary>
    /// One SLCP instance joined as MainWindow joins it, on an in-memory serial line: what SLCP
    /// writes is kept, and bytes fed here reach its listener one read at a time. A read with
    /// nothing to give blocks briefly, as a serial port's Read does.
    /// </summary>
    internal sealed class SerialLink : IDisposable
    {
        private const int Timeout = 5000;

        private readonly BlockingCollection<byte> incoming = new BlockingCollection<byte>();
        private readonly BlockingCollection<byte[]> written = new BlockingCollection<byte[]>();
        public readonly BlockingCollection<SLCP.SLCPCommand> Commands = new BlockingCollection<SLCP.SLCPCommand>();
        public readonly BlockingCollection<byte[]> RawSent = new BlockingCollection<byte[]>();
        public readonly BlockingCollection<byte[]> RawReceived = new BlockingCollection<byte[]>();
        public readonly HashSet<int> ReaderThreads = new HashSet<int>();
        public readonly SLCP Protocol;
        /// <summary>
        /// How many of the next writes throw, as a serial port's Write does when the port drops.
        /// </summary>
        public int FailingWrites;

        public SerialLink()
        {
            Protocol = new SLCP(Write, Read, c => Commands.Add(c), p => RawSent.Add(p), p => RawReceived.Add(p));
        }

        private void Write(byte[] buffer, int offset, int count)
        {
            if (FailingWrites > 0)
            {
                FailingWrites--;
                throw new System.IO.IOException("The port is closed.");
            }
            written.Add(buffer.Skip(offset).Take(count).ToArray());
        }

        private int Read(byte[] buffer, int offset, int count)
        {
            lock (ReaderThreads)
                ReaderThreads.Add(Thread.CurrentThread.ManagedThreadId);

            byte b;
            if (!incoming.TryTake(out b, 10))
                return 0;
            buffer[offset] = b;
            return 1;
        }

        public void Feed(params byte[] bytes)
        {
            foreach (byte b in bytes)
                incoming.Add(b);
        }

        /// <summary>
        /// AA 55, length, payload, CRC-8 CCITT of the payload.
        /// </summary>
        public static byte[] Frame(params byte[] payload)
        {
            byte crc = new CRC8Calc(CRC8_POLY.CRC8_CCITT).Checksum(payload);
            return new byte[] { 0xAA, 0x55, (byte)payload.Length }.Concat(payload).Concat(new[] { crc }).ToArray();
        }

        public byte[] NextWritten()
        {
            return Next(written);
        }

        public bool WritesWithin(int ms)
        {
            byte[] frame;
            return written.TryTake(out frame, ms);
        }

        public byte[] NextSent()
        {
            return Next(RawSent);
        }

        public SLCP.SLCPCommand NextCommand()
        {
            return Next(Commands);
        }

        private static T Next<T>(BlockingCollection<T> items)
        {
            T item;
            Assert.True(items.TryTake(out item, Timeout), "nothing arrived in time");
            return item;
        }

        public void Dispose()
        {
            Protocol.Stop();
        }
    }
}
