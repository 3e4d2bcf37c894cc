/*
 * Checks the receive side: bytes fed through SerialLink reach the SLCP listener one per read, and
 * each whole frame with a good CRC comes out through the command callback as an id plus decoded
 * info. The tests pin how each reply id's bytes become a value and which bad input is dropped
 * without stopping the listener.
 */
using System.Linq;
using Xunit;

namespace LANSAVAN.SLCP.Tests
{
    public class ReceiveTests
    {
        [Fact]
        public void FrameFedByteByByteReachesOnCommandDecoded()
        {
            using (var link = new SerialLink())
            {
                link.Protocol.Start();
                // The listener must put the frame together across one-byte reads; Frame adds AA
                // 55, the length 4 and the CRC.
                link.Feed(SerialLink.Frame(0x47, 0x0F, 0xA0, 0x55));

                SLCP.SLCPCommand command = link.NextCommand();
                Assert.Equal(SLCP.SLCP_COMMAND.CMD_L8_VOLTAGE_RESPONSE, command.id);
                Assert.Equal(new byte[] { 0x0F, 0xA0, 0x55 }, (byte[])command.info);
                // The raw callback gets the payload with its id but without header, length or CRC.
                Assert.Equal(new byte[] { 0x47, 0x0F, 0xA0, 0x55 }, link.RawReceived.Take());
            }
        }

        [Fact]
        public void EachReplyIdDecodesItsOwnInfo()
        {
            // Thirteen bytes, one more than the UID reply keeps, and 128 bytes for the 0x9C reply.
            byte[] uid = Enumerable.Range(1, 13).Select(i => (byte)i).ToArray();
            byte[] grab = Enumerable.Range(0, 128).Select(i => (byte)i).ToArray();

            using (var link = new SerialLink())
            {
                link.Protocol.Start();
                // Two-byte replies read big-endian as signed shorts: FF 38 is 0xFF38, which is
                // -200; 01 2C is 300; 80 00 is -32768.
                link.Feed(SerialLink.Frame(0x49, 0xFF, 0x38));
                link.Feed(SerialLink.Frame(0x69, 0x01, 0x2C));
                link.Feed(SerialLink.Frame(0x67, 0x80, 0x00));
                link.Feed(SerialLink.Frame(0x65, 0x00, 0x10));
                link.Feed(SerialLink.Frame(0x76, 0x0A));
                // Light_Info takes raw from the first two bytes big-endian and percent from the
                // third; a fourth byte of 1 reads as true, and the next frame shows that 2 reads
                // as false.
                link.Feed(SerialLink.Frame(0x51, 0x12, 0x34, 42, 1));
                link.Feed(SerialLink.Frame(0x53, 0xFF, 0xFF, 100, 2));
                link.Feed(SerialLink.Frame(0x4D, 1, 2, 3, 4, 5, 6, 7));
                link.Feed(SerialLink.Frame(new byte[] { 0x4F }.Concat(uid).ToArray()));
                link.Feed(SerialLink.Frame(0x61, 1, 2, 3, 4, 5, 6, 7, 8, 9));
                link.Feed(SerialLink.Frame(new byte[] { 0x9C }.Concat(grab).ToArray()));
                link.Feed(SerialLink.Frame(0x84, 0x01, 0x08));
                // Six big-endian pairs fill noise_min, noise_max, prox_min, prox_max, ambient_min
                // and ambient_max in that order: 03 E8 is 1000, 01 00 is 256.
                link.Feed(SerialLink.Frame(0xA3, 0x00, 0x01, 0x03, 0xE8, 0x00, 0x02, 0x00, 0x03, 0xFF, 0xFF, 0x01, 0x00));
                link.Feed(SerialLink.Frame(0xA7, 1));
                link.Feed(SerialLink.Frame(0xA7, 2));
                // This reply keeps its whole info, the leading 3 included, as raw bytes.
                link.Feed(SerialLink.Frame(0x94, 3, (byte)'a', (byte)'b', (byte)'c'));
                link.Feed(SerialLink.Frame(0x02));

                Assert.Equal((short)-200, link.NextCommand().info);
                Assert.Equal((short)300, link.NextCommand().info);
                Assert.Equal((short)-32768, link.NextCommand().info);
                Assert.Equal((short)16, link.NextCommand().info);
                Assert.Equal((short)10, link.NextCommand().info);
                Assert.Equal(new Light_Info { raw = 0x1234, percent = 42, notification = true }, link.NextCommand().info);
                Assert.Equal(new Light_Info { raw = 65535, percent = 100, notification = false }, link.NextCommand().info);

                var acc = (Acc_Info)link.NextCommand().info;
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { acc.x, acc.y, acc.z, acc.tilt_status.lying, acc.tilt_status.orientation, acc.tilt_status.tap, acc.tilt_status.shake });

                // Only the first 12 of the 13 UID bytes are kept.
                Assert.Equal(uid.Take(12).ToArray(), (byte[])link.NextCommand().info);
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, (byte[])link.NextCommand().info);
                Assert.Equal(grab, (byte[])link.NextCommand().info);
                Assert.Equal(new byte[] { 0x01, 0x08 }, (byte[])link.NextCommand().info);
                Assert.Equal(new Sensors_Th { noise_min = 1, noise_max = 1000, prox_min = 2, prox_max = 3, ambient_min = 65535, ambient_max = 256 }, link.NextCommand().info);
                Assert.Equal(true, link.NextCommand().info);
                Assert.Equal(false, link.NextCommand().info);

                SLCP.SLCPCommand other = link.NextCommand();
                Assert.Equal(SLCP.SLCP_COMMAND.CMD_L8_NOTIFAPP_RESPONSE, other.id);
                Assert.Equal(new byte[] { 3, (byte)'a', (byte)'b', (byte)'c' }, (byte[])other.info);

                SLCP.SLCPCommand pong = link.NextCommand();
                Assert.Equal(SLCP.SLCP_COMMAND.CMD_PONG, pong.id);
                // PONG carries no info.
                Assert.Null(pong.info);
            }
        }

        [Fact]
        public void ListenerDropsWhatIsNotAWholeGoodFrameAndGoesOn()
        {
            using (var link = new SerialLink())
            {
                link.Protocol.Start();
                // Noise, and an AA that no 55 follows, before any header.
                link.Feed(0x13, 0xAA, 0x13, 0x55);
                // A PING frame with a wrong CRC.
                link.Feed(0xAA, 0x55, 0x01, 0x01, 0x08);
                // A zero length, then a frame straight after it.
                link.Feed(0xAA, 0x55, 0x00);
                // After a header with length zero the listener must still find this frame straight
                // behind it.
                link.Feed(SerialLink.Frame(0x47, 1, 2, 3));
                // A UID reply too short for its 12 bytes.
                link.Feed(SerialLink.Frame(0x4F, 1, 2, 3));
                link.Feed(SerialLink.Frame(0x02));

                // Of all that input only the voltage frame and the final PONG decode.
                Assert.Equal(SLCP.SLCP_COMMAND.CMD_L8_VOLTAGE_RESPONSE, link.NextCommand().id);
                Assert.Equal(SLCP.SLCP_COMMAND.CMD_PONG, link.NextCommand().id);
                // PONG was fed last, so anything dropped before it would already be queued here
                // had it decoded.
                Assert.Empty(link.Commands);
            }
        }
    }
}
