/*
 * Checks the CRC-8 calculator, and SLCP's lookup tables and hex parser, which work with every
 * delegate null; then checks that Start runs one reader however often it is called and that Stop
 * ends sending.
 */
using System;
using System.Text;
using System.Threading;
using Xunit;

namespace LANSAVAN.SLCP.Tests
{
    public class RulesTests
    {
        [Fact]
        public void Crc8GivesTheCatalogueCheckValueForEachPolynomial()
        {
            // Each polynomial's result on the ASCII digits 1 to 9 is pinned.
            byte[] check = Encoding.ASCII.GetBytes("123456789");

            Assert.Equal(0xF4, new CRC8Calc(CRC8_POLY.CRC8_CCITT).Checksum(check));
            Assert.Equal(0x37, new CRC8Calc(CRC8_POLY.CRC8_SAE_J1850).Checksum(check));
            Assert.Equal(0xEA, new CRC8Calc(CRC8_POLY.CRC_8_WCDMA).Checksum(check));
            Assert.Equal(0xBC, new CRC8Calc(CRC8_POLY.CRC8).Checksum(check));
        }

        [Fact]
        public void Crc8OfNothingIsZeroAndOfNullThrows()
        {
            var crc8 = new CRC8Calc(CRC8_POLY.CRC8_CCITT);

            // No bytes give 0, while a null array throws rather than counting as empty.
            Assert.Equal(0, crc8.Checksum());
            Assert.Throws<ArgumentNullException>(() => crc8.Checksum(null));
        }

        [Fact]
        public void TraceCodesIndexTheirTexts()
        {
            var slcp = new SLCP(null, null, null, null, null);

            Assert.Equal("Error initializing Accelerometer sensor", slcp.L8_TRACE_ERROR_TEXTS[8]);
            Assert.Equal("Battery is now charging", slcp.L8_TRACE_INFO_TEXTS[22]);
            // The tables are indexed straight by trace code, so codes without text are null gaps.
            Assert.Null(slcp.L8_TRACE_ERROR_TEXTS[0]);
            Assert.Null(slcp.L8_TRACE_INFO_TEXTS[4]);
        }

        [Fact]
        public void StringToByteReadsHexWithDashesOrSpaces()
        {
            var slcp = new SLCP(null, null, null, null, null);

            Assert.Equal(new byte[] { 0x0A, 0xFF }, slcp.string_to_byte("0A-FF"));
            Assert.Equal(new byte[] { 0x0A, 0xFF }, slcp.string_to_byte("0a ff"));
            // Digits are read in pairs, so an odd count fails with ArgumentOutOfRangeException and
            // a non-hex digit with FormatException.
            Assert.Throws<ArgumentOutOfRangeException>(() => slcp.string_to_byte("0A F"));
            Assert.Throws<FormatException>(() => slcp.string_to_byte("0G"));
        }

        [Fact]
        public void StartRunsOnePairOfThreadsAndStopEndsThem()
        {
            // Stop before any Start must not throw.
            new SLCP(null, null, null, null, null).Stop();

            using (var link = new SerialLink())
            {
                link.Protocol.Start();
                link.Protocol.Start();
                // Gives the reader time to call Read so its thread id is recorded.
                Thread.Sleep(300);
                lock (link.ReaderThreads)
                    Assert.Single(link.ReaderThreads);

                link.Protocol.Stop();
                // Nothing written shows the sending thread has ended.
                link.Protocol.SendPing();
                Assert.False(link.WritesWithin(300));
            }
        }
    }
}
