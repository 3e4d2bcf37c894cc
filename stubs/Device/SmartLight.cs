/*
 * Plain stand-in for the LANSAVAN smart light, the device SLCP talks to over a BT or USB COM port.
 * It is not the light: it reads the frames SLCP writes and answers only what the example sends,
 * from readings of its own.
 */

using System;
using System.Collections.Generic;
using System.Threading;
using LANSAVAN.SLCP;

namespace Device
{
    public class SmartLight
    {
        #region Readings
        private byte[] uid = new byte[] { 0x4C, 0x38, 0x00, 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88, 0x99 };
        private byte[] versions = new byte[] { 1, 2, 3, 1, 0, 1, 1, 2, 0 };   // fw 1.02.03, hw 1.00, bl 1.01, fm 2.00
        private int voltage_mv = 3950;
        private int battery_percent = 72;
        private int temp_tenths = 215;                                         // 21.5 ºC
        private byte[] acc = new byte[] { 16, 60, 40, 0, 1, 0, 0 };            // x, y, z, lying, orientation, tap, shake
        private int ambient_raw = 291;
        private int ambient_percent = 35;
        private Sensors_Th thresholds;
        #endregion

        private Queue<byte> replies = new Queue<byte>();
        private CRC8Calc crc8 = new CRC8Calc(CRC8_POLY.CRC8_CCITT);

        /// <summary>
        /// Matches SLCP.WriteFunction: finds each frame (AA 55, length, payload, CRC) and answers it.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            int i = offset, end = offset + count;
            while (i + 3 < end)
            {
                if (buffer[i] != 0xAA || buffer[i + 1] != 0x55)
                {
                    ++i;
                    continue;
                }

                int length = buffer[i + 2];
                if (i + 4 + length > end)
                    break;

                byte[] payload = new byte[length];
                Array.Copy(buffer, i + 3, payload, 0, length);
                if (length > 0 && crc8.Checksum(payload) == buffer[i + 3 + length])
                    Answer(payload);
                i += 4 + length;
            }
        }

        /// <summary>
        /// Matches SLCP.ReadFunction: hands on queued reply bytes, waiting briefly when there are none.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            lock (replies)
            {
                if (replies.Count == 0)
                    Monitor.Wait(replies, 10);

                int n = 0;
                while (n < count && replies.Count > 0)
                    buffer[offset + n++] = replies.Dequeue();
                return n;
            }
        }

        private void Answer(byte[] cmd)
        {
            switch ((SLCP.SLCP_COMMAND)cmd[0])
            {
                case SLCP.SLCP_COMMAND.CMD_PING:
                    Reply(SLCP.SLCP_COMMAND.CMD_PONG);
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_UID_QUERY:
                    Reply(SLCP.SLCP_COMMAND.CMD_L8_UID_RESPONSE, uid);
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_VERSIONS_QUERY:
                    Reply(SLCP.SLCP_COMMAND.CMD_L8_VERSIONS_RESPONSE, versions);
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_VOLTAGE_QUERY:
                    Reply(SLCP.SLCP_COMMAND.CMD_L8_VOLTAGE_RESPONSE, (byte)(voltage_mv >> 8), (byte)voltage_mv, (byte)battery_percent);
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_TEMP_QUERY:
                    Reply(SLCP.SLCP_COMMAND.CMD_L8_TEMP_RESPONSE, (byte)(temp_tenths >> 8), (byte)temp_tenths);
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_ACC_QUERY:
                    Reply(SLCP.SLCP_COMMAND.CMD_L8_ACC_RESPONSE, acc);
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_AMBIENT_QUERY:
                    Reply(SLCP.SLCP_COMMAND.CMD_L8_AMBIENT_RESPONSE, (byte)(ambient_raw >> 8), (byte)ambient_raw, (byte)ambient_percent, 0);
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_NOISE_THRESHOLDS_SET:
                    thresholds.noise_min = (cmd[1] << 8) | cmd[2];
                    thresholds.noise_max = (cmd[3] << 8) | cmd[4];
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_PROX_THRESHOLDS_SET:
                    thresholds.prox_min = (cmd[1] << 8) | cmd[2];
                    thresholds.prox_max = (cmd[3] << 8) | cmd[4];
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_AMB_THRESHOLDS_SET:
                    thresholds.ambient_min = (cmd[1] << 8) | cmd[2];
                    thresholds.ambient_max = (cmd[3] << 8) | cmd[4];
                    break;
                case SLCP.SLCP_COMMAND.CMD_L8_SENSORS_THRESHOLDS_QUERY:
                    Reply(SLCP.SLCP_COMMAND.CMD_L8_SENSORS_THRESHOLDS_RESPONSE,
                          (byte)(thresholds.noise_min >> 8), (byte)thresholds.noise_min,
                          (byte)(thresholds.noise_max >> 8), (byte)thresholds.noise_max,
                          (byte)(thresholds.prox_min >> 8), (byte)thresholds.prox_min,
                          (byte)(thresholds.prox_max >> 8), (byte)thresholds.prox_max,
                          (byte)(thresholds.ambient_min >> 8), (byte)thresholds.ambient_min,
                          (byte)(thresholds.ambient_max >> 8), (byte)thresholds.ambient_max);
                    break;
            }
        }

        private void Reply(SLCP.SLCP_COMMAND id, params byte[] info)
        {
            byte[] payload = new byte[1 + info.Length];
            payload[0] = (byte)id;
            Array.Copy(info, 0, payload, 1, info.Length);

            lock (replies)
            {
                replies.Enqueue(0xAA);
                replies.Enqueue(0x55);
                replies.Enqueue((byte)payload.Length);
                foreach (byte b in payload)
                    replies.Enqueue(b);
                replies.Enqueue(crc8.Checksum(payload));
                Monitor.PulseAll(replies);
            }
        }
    }
}
