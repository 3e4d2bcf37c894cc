/*
 * Checks the send side: each SLCP command method queues a payload that the sending thread, once
 * started, frames and writes, passing the bare payload to the raw-sent callback. Commands queued
 * before Start are sent after it, in queue order. The tests pin each command's bytes and that
 * queued commands are neither lost nor repeated.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace LANSAVAN.SLCP.Tests
{
    public class SendTests
    {
        [Fact]
        public void QueuedCommandsAreFramedAndWrittenInOrder()
        {
            using (var link = new SerialLink())
            {
                link.Protocol.Start();
                link.Protocol.SendPing();
                link.Protocol.QueryL8Voltage();

                // PING is payload 01 and the voltage query 46, each followed by its CRC-8 CCITT
                // byte.
                Assert.Equal(new byte[] { 0xAA, 0x55, 0x01, 0x01, 0x07 }, link.NextWritten());
                Assert.Equal(new byte[] { 0xAA, 0x55, 0x01, 0x46, 0xD5 }, link.NextWritten());
                Assert.Equal(new byte[] { 0x01 }, link.NextSent());
                Assert.Equal(new byte[] { 0x46 }, link.NextSent());
            }
        }

        [Fact]
        public void CommandsQueuedFromManyThreadsWhileSendingAreEachWrittenOnce()
        {
            using (var link = new SerialLink())
            {
                link.Protocol.Start();
                Parallel.For(0, 40000, i => link.Protocol.SetStoredLighty(i % 256));

                // The second payload byte carries the value; 40000 calls give 157 of each of 0 to
                // 63 and 156 of the rest, and comparing sorted lists proves none was dropped or
                // sent twice.
                var sent = Enumerable.Range(0, 40000).Select(i => link.NextSent()[1]).OrderBy(idx => idx);
                Assert.Equal(Enumerable.Range(0, 40000).Select(i => (byte)(i % 256)).OrderBy(idx => idx), sent);
            }
        }

        [Fact]
        public void AWriteThatFailsLosesOnlyItsOwnCommand()
        {
            using (var link = new SerialLink())
            {
                // The first write throws; the ping is lost, yet the sending thread must go on to
                // the voltage query.
                link.FailingWrites = 1;
                link.Protocol.SendPing();
                link.Protocol.QueryL8Voltage();
                link.Protocol.Start();

                Assert.Equal(new byte[] { 0xAA, 0x55, 0x01, 0x46, 0xD5 }, link.NextWritten());
            }
        }

        [Fact]
        public void LedCommandsSendBlueGreenRed()
        {
            using (var link = new SerialLink())
            {
                var color = new RGBLed { r = 1, g = 2, b = 3 };
                link.Protocol.SetRGBLed(new RGBLed_Info { x = 4, y = 5, color = color });
                link.Protocol.SetSuperLed(color);
                link.Protocol.Start();

                // Position comes before colour, and colour goes blue, green, red: r 1, g 2, b 3
                // sends 3, 2, 1.
                Assert.Equal(new byte[] { 0x43, 4, 5, 3, 2, 1 }, link.NextSent());
                Assert.Equal(new byte[] { 0x4B, 3, 2, 1 }, link.NextSent());
            }
        }

        [Fact]
        public void MatrixCommandsPackSixtyFourLedsIntoOneHundredTwentyEightBytes()
        {
            var matrix = new RGBLed[8][];
            for (int i = 0; i < 8; ++i)
            {
                matrix[i] = new RGBLed[8];
                for (int j = 0; j < 8; ++j)
                    matrix[i][j] = new RGBLed { r = 0x20 + j, g = 0x10 + i, b = 0x30 + i + j };
            }

            using (var link = new SerialLink())
            {
                link.Protocol.SetRGBMatrix(matrix);
                link.Protocol.StoreL8ty(matrix);
                link.Protocol.StoreFrame(matrix);
                link.Protocol.Start();

                // SetRGBMatrix, StoreL8ty and StoreFrame share one packing under ids 68, 106 and
                // 112.
                foreach (byte id in new byte[] { 68, 106, 112 })
                {
                    byte[] payload = link.NextSent();
                    // One id byte plus two bytes for each of 64 LEDs.
                    Assert.Equal(129, payload.Length);
                    Assert.Equal(id, payload[0]);
                    for (int led = 0; led < 64; ++led)
                    {
                        int i = led / 8, j = led % 8;
                        // Per LED in row-major order, the first byte holds blue's low nibble and
                        // the second green's low nibble over red's: for i 2, j 5, r 0x25, g 0x12,
                        // b 0x37 give 0x07 and 0x25.
                        Assert.Equal((i + j) & 0xF, payload[1 + led * 2]);
                        Assert.Equal((i << 4) | j, payload[2 + led * 2]);
                    }
                }
            }
        }

        [Fact]
        public void SetTextSendsLoopSpeedMaskedColourAndText()
        {
            using (var link = new SerialLink())
            {
                link.Protocol.SetText("Hi", true, 7, new RGBLed { r = 0x1F, g = 0x02, b = 0x33 });
                link.Protocol.SetText("", false, 9, new RGBLed());
                link.Protocol.Start();

                // Loop true sends 1, then speed, then red, green and blue cut to their low four
                // bits (0x1F to 0x0F, 0x33 to 0x03), then one byte per character; empty text ends
                // at the colour.
                Assert.Equal(new byte[] { 0x83, 1, 7, 0x0F, 0x02, 0x03, (byte)'H', (byte)'i' }, link.NextSent());
                Assert.Equal(new byte[] { 0x83, 0, 9, 0, 0, 0 }, link.NextSent());
            }
        }

        [Fact]
        public void SetSensorThPicksCommandBySensorAndSendsBigEndianLimits()
        {
            using (var link = new SerialLink())
            {
                link.Protocol.SetSensorTh(1, 0x0102, 0x0304);
                link.Protocol.SetSensorTh(2, 1000, 65535);
                link.Protocol.SetSensorTh(3, 0, 1);
                link.Protocol.Start();

                // Sensors 1, 2 and 3 pick ids 9F, A0 and A1; both limits follow big-endian, so
                // 1000 is 03 E8.
                Assert.Equal(new byte[] { 0x9F, 0x01, 0x02, 0x03, 0x04 }, link.NextSent());
                Assert.Equal(new byte[] { 0xA0, 0x03, 0xE8, 0xFF, 0xFF }, link.NextSent());
                Assert.Equal(new byte[] { 0xA1, 0x00, 0x00, 0x00, 0x01 }, link.NextSent());
            }
        }

        [Fact]
        public void AppRunSendsIndexThenHexParameters()
        {
            using (var link = new SerialLink())
            {
                link.Protocol.AppRun(1, "");
                link.Protocol.AppRun(2, "0140 00");
                link.Protocol.AppRun_LightMode(4, 20, 1);
                link.Protocol.Start();

                Assert.Equal(new byte[] { 0x81, 1 }, link.NextSent());
                // The parameter string is read as hex pairs with spaces skipped, so "0140 00"
                // gives 01 40 00; an empty string adds nothing.
                Assert.Equal(new byte[] { 0x81, 2, 0x01, 0x40, 0x00 }, link.NextSent());
                // AppRun_LightMode sends app index 3 followed by its three arguments.
                Assert.Equal(new byte[] { 0x81, 3, 4, 20, 1 }, link.NextSent());
            }
        }
    }
}
