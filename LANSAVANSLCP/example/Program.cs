/*
 * SLCP example: joins the protocol to the light's stand-in (stubs/Device), sends a few queries and
 * a proximity threshold, and prints each decoded reply.
 */

using System;
using System.Threading;
using Device;
using LANSAVAN.SLCP;

namespace Example
{
    class Program
    {
        /// <summary>
        /// Eight replies are awaited: SendPing and the seven Query calls each draw one reply from
        /// SmartLight, whose Answer replies to no threshold-set command, so SetSensorTh adds none;
        /// a count above what arrives makes the Wait time out.
        /// </summary>
        private const int EXPECTED_REPLIES = 8;
        private static CountdownEvent replies = new CountdownEvent(EXPECTED_REPLIES);

        /// <summary>
        /// Returns the process exit code: 0 when the countdown reaches zero within five seconds,
        /// otherwise 1, with Stop run in both cases.
        /// </summary>
        static int Main()
        {
            SmartLight light = new SmartLight();
            SLCP slcp = new SLCP(new SLCP.WriteFunction(light.Write),
                                 new SLCP.ReadFunction(light.Read),
                                 new SLCP.OnCommand(OnSLCPCommand),
                                 null,
                                 null);
            slcp.Start();

            slcp.SendPing();
            slcp.QueryL8MCUID();
            slcp.QueryL8Versions();
            slcp.QueryL8Voltage();
            slcp.QueryL8Temp();
            slcp.QueryL8Acc();
            slcp.QueryL8AmbientLight();
            // Comes before QuerySensorTh so that the query is sent after the new thresholds.
            slcp.SetSensorTh(2, 120, 900);
            slcp.QuerySensorTh();

            bool all = replies.Wait(5000);
            slcp.Stop();

            if (!all)
            {
                Console.WriteLine("Not every reply arrived");
                return 1;
            }
            return 0;
        }

        static void OnSLCPCommand(SLCP.SLCPCommand command)
        {
            Console.WriteLine("{0}: {1}", command.id, Describe(command));
            // CountdownEvent.Signal throws InvalidOperationException once the count is already
            // zero, so a ninth command arriving here would throw.
            replies.Signal();
        }

        static string Describe(SLCP.SLCPCommand command)
        {
            object info = command.info;
            if (command.id == SLCP.SLCP_COMMAND.CMD_L8_VOLTAGE_RESPONSE)
            {
                byte[] v = (byte[])info;
                // Reads big-endian millivolts from v[0] and v[1] and a percent from v[2]: bytes
                // 0x0F, 0x6E, 72 give (15 << 8) | 110 = 3950 mV and 72 %.
                return String.Format("{0} mV, {1} %", (v[0] << 8) | v[1], v[2]);
            }
            if (command.id == SLCP.SLCP_COMMAND.CMD_L8_TEMP_RESPONSE)
                return String.Format("{0:0.0} C", (short)info / 10.0);
            if (info == null)
                return "no info";
            if (info is byte[])
                return BitConverter.ToString((byte[])info);
            if (info is Light_Info)
            {
                Light_Info li = (Light_Info)info;
                return String.Format("raw {0}, {1} %, notification {2}", li.raw, li.percent, li.notification);
            }
            if (info is Acc_Info)
            {
                Acc_Info acc = (Acc_Info)info;
                return String.Format("x {0}, y {1}, z {2}, lying {3}, orientation {4}, tap {5}, shake {6}",
                                     acc.x, acc.y, acc.z, acc.tilt_status.lying, acc.tilt_status.orientation,
                                     acc.tilt_status.tap, acc.tilt_status.shake);
            }
            if (info is Sensors_Th)
            {
                Sensors_Th th = (Sensors_Th)info;
                return String.Format("noise {0}-{1}, proximity {2}-{3}, ambient {4}-{5}",
                                     th.noise_min, th.noise_max, th.prox_min, th.prox_max, th.ambient_min, th.ambient_max);
            }
            return info.ToString();
        }
    }
}
