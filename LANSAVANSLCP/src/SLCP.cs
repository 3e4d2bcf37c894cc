using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;

namespace LANSAVAN.SLCP
{
    /// <summary>
    /// Framing and dispatch for the device link. Outgoing payloads are queued and written by a
    /// worker thread. A listener thread reassembles incoming frames laid out as AA 55, length,
    /// payload, CRC-8.
    /// </summary>
    public class SLCP
    {
        private const byte HEADER_MSB = 0xAA;
        private const byte HEADER_LSB = 0x55;
        /// <summary>
        /// Upper bound for the payload length byte. A frame carries at most 255 payload bytes
        /// because the length is sent in one byte.
        /// </summary>
        private const byte MAX_SLCP_PAYLOAD = (255);


        public enum SLCP_COMMAND
        {
            CMD_ERR = (255),

            /* Housekeeping commands /*/
            CMD_OK = (0),
            CMD_PING = (1),
            CMD_PONG = (2),
            CMD_RESET = (6),


            CMD_FLASH_WRITE = (65),
            CMD_FLASH_READ = (66),
            CMD_L8_LED_SET = (67),
            CMD_L8_MATRIX_SET = (68),
            CMD_L8_MATRIX_OFF = (69),
            CMD_L8_VOLTAGE_QUERY = (70),
            CMD_L8_VOLTAGE_RESPONSE = (71),
            CMD_L8_TEMP_QUERY = (72),
            CMD_L8_TEMP_RESPONSE = (73),
            CMD_L8_BOOTLOADER = (74),
            CMD_L8_SUPERLED_SET = (75),
            CMD_L8_ACC_QUERY = (76),
            CMD_L8_ACC_RESPONSE = (77),
            CMD_L8_UID_QUERY = (78),
            CMD_L8_UID_RESPONSE = (79),
            CMD_L8_AMBIENT_QUERY = (80),
            CMD_L8_AMBIENT_RESPONSE = (81),
            CMD_L8_PROX_QUERY = (82),
            CMD_L8_PROX_RESPONSE = (83),
            CMD_L8_TOTALMEM_QUERY = (84),
            CMD_L8_TOTALMEM_RESPONSE = (85),
            CMD_L8_FREEMEM_QUERY = (86),
            CMD_L8_FREEMEM_RESPONSE = (87),
            CMD_L8_MODE_SET = (88),
            CMD_L8_MODE_QUERY = (89),
            CMD_L8_MODE_RESPONSE = (90),
            CMD_L8_VERSIONS_QUERY = (96),
            CMD_L8_VERSIONS_RESPONSE = (97),
            CMD_L8_BUTTON_QUERY = (98),
            CMD_L8_BUTTON_RESPONSE = (99),
            CMD_L8_MIC_QUERY = (100),
            CMD_L8_MIC_RESPONSE = (101),

            CMD_L8_VBUS_QUERY = (102),
            CMD_L8_VBUS_RESPONSE = (103),

            CMD_L8_MCUTEMP_QUERY = (104),
            CMD_L8_MCUTEMP_RESPONSE = (105),


            CMD_L8_STORE_L8Y = (106),
            CMD_L8_STORE_L8Y_RESPONSE = (107),
            CMD_L8_READ_L8Y = (108),
            CMD_L8_READ_L8Y_RESPONSE = (109),
            CMD_L8_SET_STORED_L8Y = (110),
            CMD_L8_DELETE_L8Y = (111),

            CMD_L8_STORE_FRAME = (112),
            CMD_L8_STORE_FRAME_RESPONSE = (113),
            CMD_L8_READ_FRAME = (114),
            CMD_L8_READ_FRAME_RESPONSE = (115),
            CMD_L8_DELETE_FRAME = (116),

            CMD_L8_BATCHG_QUERY = (117),
            CMD_L8_BATCHG_RESPONSE = (118),

            CMD_L8_STORE_ANIM = (119),
            CMD_L8_STORE_ANIM_RESPONSE = (120),
            CMD_L8_READ_ANIM = (121),
            CMD_L8_READ_ANIM_RESPONSE = (122),
            CMD_L8_DELETE_ANIM = (123),
            CMD_L8_PLAY_ANIM = (124),
            CMD_L8_STOP_ANIM = (125),

            CMD_L8_DELETE_USER_MEMORY = (126),

            CMD_L8_DISP_CHAR = (127),
            CMD_L8_SET_ORIENTATION = (128),
            CMD_L8_APP_RUN = (129),
            CMD_L8_APP_STOP = (130),
            CMD_L8_SET_TEXT = (131),
            CMD_L8_TRACE_MSG = (132),
            CMD_L8_INIT_STATUS_QUERY = (133),
            CMD_L8_SET_AUTOROTATE = (134),
            CMD_L8_TIME_SET = (135),
            CMD_L8_TIME_QUERY = (136),
            CMD_L8_TIME_RESPONSE = (137),
            CMD_L8_ORIENTATION_QUERY = (138),
            CMD_L8_ORIENTATION_RESPONSE = (139),
            CMD_L8_NUML8IES_QUERY = (140),
            CMD_L8_NUML8IES_RESPONSE = (141),
            CMD_L8_NUMANIMS_QUERY = (142),
            CMD_L8_NUMANIMS_RESPONSE = (143),
            CMD_L8_NUMFRAMES_QUERY = (144),
            CMD_L8_NUMFRAMES_RESPONSE = (145),
            CMD_L8_NOTIFAPP_STORE = (146),
            CMD_L8_NOTIFAPP_QUERY = (147),
            CMD_L8_NOTIFAPP_RESPONSE = (148),
            CMD_L8_NOTIFAPPS_NUM_QUERY = (149),
            CMD_L8_NOTIFAPPS_NUM_RESPONSE = (150),
            CMD_L8_NOTIFAPP_ENABLE = (151),
            CMD_L8_NOTIFAPP_DELETE = (152),
            CMD_L8_SET_NOTIFICATION = (153),
            CMD_L8_SET_LOW_BRIGHTNESS = (154),
            CMD_L8_FRAMEGRAB_QUERY = (155),
            CMD_L8_FRAMEGRAB_RESPONSE = (156),
            CMD_L8_POWEROFF = (157),
            CMD_L8_STATUSLEDS_ENABLE = (158),
            CMD_L8_NOISE_THRESHOLDS_SET = (159),
            CMD_L8_PROX_THRESHOLDS_SET = (160),
            CMD_L8_AMB_THRESHOLDS_SET = (161),
            CMD_L8_SENSORS_THRESHOLDS_QUERY = (162),
            CMD_L8_SENSORS_THRESHOLDS_RESPONSE = (163),
            CMD_L8_NOTIFAPPS_ENABLE_ALL = (164),
            CMD_L8_NOTIFAPPS_SILENCE = (165),
            CMD_L8_NOTIFAPPS_SILENCE_QUERY = (166),
            CMD_L8_NOTIFAPPS_SILENCE_RESPONSE = (167),


        };

        /// <summary>
        /// A decoded reply. The type of info depends on id: byte[], short, bool, Light_Info,
        /// Acc_Info or Sensors_Th. It is null when the reply has no payload.
        /// </summary>
        public struct SLCPCommand
        {
            public SLCP_COMMAND id;
            public object info;
        };

        public string[] L8_TRACE_ERROR_TEXTS;
        public string[] L8_TRACE_INFO_TEXTS;

        public enum L8_TRACE_ERROR
        {
            GLOBAL_ERROR			    = (255),
            FLASH_WRITE_ERROR			= (1),
            FLASH_READ_ERROR			= (2),
            TEMP_SENSOR_ERROR			= (3),
            MCU_TEMP_SENSOR_ERROR		= (4),
            BATTERY_ERROR				= (5),
            CHARGING_ERROR				= (6),
            BT_INIT_ERROR				= (7),
            ACC_SENSOR_ERROR			= (8),
            AMB_SENSOR_ERROR			= (9),
            NOISE_SENSOR_ERROR			= (10),
            UUID_READ_ERROR			    = (11)
        };

        private enum L8_TRACE_INFO
        {
            /*Initialization OK*/
            BT_INIT_OK = (1),
            ACC_SENSOR_INIT_OK = (2),
            AMB_SENSOR_INIT_OK = (3),
            /*Battery*/
            BATTERY_80PERCENT = (16),
            BATTERY_50PERCENT = (17),
            BATTERY_30PERCENT = (18),
            BATTERY_20PERCENT = (19),
            BATTERY_10PERCENT = (20),
            BATTERY_05PERCENT = (21),

            BATTERY_CHARGING = (22),
            BATTERY_CHARGED = (23)
        };

        /// <summary>
        /// The tables are indexed directly by the trace code. Each has 256 entries, one for every
        /// byte value, GLOBAL_ERROR (255) included. Codes with no text read as null.
        /// </summary>
        private void InitTraceTexts()
        {
            /*mapping Error codes*/
            L8_TRACE_ERROR_TEXTS = new string[256];
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.FLASH_WRITE_ERROR] = "Error writing flash";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.FLASH_READ_ERROR] = "Error reading flash";

            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.TEMP_SENSOR_ERROR] = "Temperature sensor error";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.MCU_TEMP_SENSOR_ERROR] = "Internal MCU temp sensor error";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.BATTERY_ERROR] = "Battery error";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.CHARGING_ERROR] = "Battery charging error";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.BT_INIT_ERROR] = "Error initializing Bluetooth hardware";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.ACC_SENSOR_ERROR] = "Error initializing Accelerometer sensor";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.AMB_SENSOR_ERROR] = "Error initializing Ambient/Prox. sensor";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.NOISE_SENSOR_ERROR] = "Error reading noise sensor";
            L8_TRACE_ERROR_TEXTS[(int)L8_TRACE_ERROR.UUID_READ_ERROR] = "Error while retrieving device ID";


            /*Mapping traces*/
            L8_TRACE_INFO_TEXTS = new string[256];

            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BT_INIT_OK] = "Bluetooth hardware init success";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.ACC_SENSOR_INIT_OK] = "Accelerometer sensor init success";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.AMB_SENSOR_INIT_OK] = "Ambient/Prox, sensor init success";

            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_80PERCENT] = "Battery below 80%";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_50PERCENT] = "Battery below 50%";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_30PERCENT] = "Battery below 30%";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_20PERCENT] = "Battery below 20%";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_10PERCENT] = "Battery below 10%";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_05PERCENT] = "Battery below 5%";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_CHARGING] = "Battery is now charging";
            L8_TRACE_INFO_TEXTS[(int)L8_TRACE_INFO.BATTERY_CHARGED] = "Battery is fully charged";

        }
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="Write">Delegate in which the commands are to be sent</param>
        /// <param name="Read">Delegate in which the class can read incoming bytes</param>
        /// <param name="callback">Callback triggered when a packet is arrived</param>
        public SLCP(WriteFunction Write,ReadFunction Read,OnCommand callback,OnRawSend sending,OnRawReceive receiving)
        {
            m_Write = Write;
            m_Read = Read;
            m_OnCommand = callback;
            m_OnRawSend = sending;
            m_OnRawReceive = receiving;

            // Callers enqueue while the worker thread dequeues, so the queue is synchronized.
            CommandsQueue = Queue.Synchronized(new Queue());
            m_bRunning = false;

            InitTraceTexts();
        }

        /// <summary>
        /// Intercepts the Write commands from the SLCP, sending the raw bytes to the user
        /// </summary>
        /// <param name="cmd">The raw bytes of the packet being sent</param>
        public delegate void OnRawSend(byte[] cmd);
        /// <summary>
        /// Intercepts the Read commands from the SLCP, sending the raw bytes to the user
        /// </summary>
        /// <param name="cmd">The raw bytes of the packet received</param>
        public delegate void OnRawReceive(byte[] cmd);
        /// <summary>
        /// Callback so the user is notified when a command has been received
        /// </summary>
        /// <param name="command"></param>
        public delegate void OnCommand(SLCPCommand command);
        /// <summary>
        /// Delegate to write a packet to the hardware being used
        /// </summary>
        /// <param name="buffer">The buffer to write</param>
        /// <param name="offset">Starting offset to write in the buffer</param>
        /// <param name="count">Count of bytes to read</param>
        public delegate void WriteFunction(byte[] buffer, int offset, int count);
        /// <summary>
        /// Delegate to read a packet from the hardware being used
        /// </summary>
        /// <param name="buffer">The buffer to read</param>
        /// <param name="offset">Starting offset from the buffer</param>
        /// <param name="count">Count of bytes to read</param>
        /// <returns>The number of bytes readed</returns>
        public delegate int ReadFunction(byte[] buffer, int offset, int count);
        /// <summary>
        /// Worker thread, checks the SLCP's queue, and if there is any packet to be sent, it does it via the delegate system
        /// </summary>
        private void WorkerThread()
        {
            // Runs until the thread is aborted. Each queued payload is framed and written in FIFO
            // order.
            try
            {
                while (true)
                {
                    try
                    {
                        // Dequeue throws InvalidOperationException on an empty queue. That
                        // exception serves as the "nothing to send" signal.
                        byte[] cmd = (byte[])CommandsQueue.Dequeue();
                        // The raw-send hook sees the unframed payload, before the header and CRC
                        // are added.
                        if(m_OnRawSend != null)
                            m_OnRawSend(cmd);
                        Send(cmd, cmd.Length);
                        
                    }
                    catch (InvalidOperationException)
                    {
                        
                        // Polls the empty queue every 100 ms. This bounds the send latency for
                        // newly queued commands.
                        Thread.Sleep(100);
                    }
                    catch (Exception)
                    {
                        // A write that fails, as on a port that dropped, or a payload too long to
                        // frame loses only this command. The loop goes on with the next one.
                    }
                }
            }
            catch (ThreadAbortException)
            {
                
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Converts the Accelerometer raw bytes from a packet into a readable value
        /// </summary>
        /// <param name="cmd">Raw bytes</param>
        /// <param name="rlpcmd">Command structure where the info is gonna be stored</param>
        void ProcessL8AccAnswer(byte[] cmd, ref SLCPCommand rlpcmd)
        {
            /* FORMAT:
             * 0: CMD_L8_ACC_RESPONSE
             * 1: X coordinate
             * 2: Y coordinate
             * 3: Z coordinate
             * 4: lying bit set
             * 5: orientation bit set
             * 6: tap bit set
             * 7: shake bit set
             */
            Acc_Info accInfo = new Acc_Info();
            // cmd must hold at least 8 bytes, the id plus 7 fields, or indexing throws.
            accInfo.x = cmd[1];
            accInfo.y = cmd[2];
            accInfo.z = cmd[3];

            accInfo.tilt_status = new Acc_Tilt_Status();
            accInfo.tilt_status.lying = cmd[4];
            accInfo.tilt_status.orientation = cmd[5];
            accInfo.tilt_status.tap = cmd[6];
            accInfo.tilt_status.shake = cmd[7];

            rlpcmd.info = accInfo;
        }
        /// <summary>
        /// Converts the raw bytes into a Command object
        /// </summary>
        /// <param name="cmd">Raw bytes</param>
        void ProcessCommand(byte[] cmd)
        {
            if (m_OnCommand == null)
                return;

            // cmd[0] is the command id. Any value not listed falls through to the default branch,
            // which passes the remaining bytes on as a raw byte[].
            SLCPCommand receivedCmd = new SLCPCommand();
            receivedCmd.id = (SLCP_COMMAND)cmd[0];
            switch (receivedCmd.id)
            {
                case SLCP_COMMAND.CMD_OK:
                case SLCP_COMMAND.CMD_PING:
                case SLCP_COMMAND.CMD_PONG:
                case SLCP_COMMAND.CMD_ERR:

                case SLCP_COMMAND.CMD_L8_TEMP_QUERY:
                case SLCP_COMMAND.CMD_L8_MCUTEMP_QUERY:
                case SLCP_COMMAND.CMD_L8_VBUS_QUERY:
                case SLCP_COMMAND.CMD_L8_ACC_QUERY:
                case SLCP_COMMAND.CMD_L8_UID_QUERY:
                case SLCP_COMMAND.CMD_L8_AMBIENT_QUERY:
                case SLCP_COMMAND.CMD_L8_PROX_QUERY:

                case SLCP_COMMAND.CMD_L8_MIC_QUERY:
                default:


                    // A reply with only an id byte leaves info null.
                    if (cmd.Length > 1)
                    {
                        byte[] info = new byte[cmd.Length - 1];
                        Array.Copy(cmd, 1, info, 0, cmd.Length - 1);
                        receivedCmd.info = info;
                    }

                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_VOLTAGE_RESPONSE:
                    {
                        // Fixed-length replies copy a set number of bytes after the id. A shorter
                        // frame makes Array.Copy throw. That exception reaches the listener's
                        // catch, and the frame is dropped without a callback.
                        byte[] info = new byte[3];
                        Array.Copy(cmd, 1, info, 0, 3);
                        receivedCmd.info = info;
                    }
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_VBUS_RESPONSE:
                    // Big-endian 16-bit value. For example, 0x01 0x2C gives 300. Values of 0x8000
                    // and above become negative through the short cast.
                    receivedCmd.info = (short)((cmd[1] << 8) | cmd[2]);
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_TEMP_RESPONSE:
                    receivedCmd.info = (short)((cmd[1] << 8) | cmd[2]);
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_MCUTEMP_RESPONSE:
                    receivedCmd.info = (short)((cmd[1] << 8) | cmd[2]);
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_BATCHG_RESPONSE:
                    receivedCmd.info = (short)cmd[1];
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_AMBIENT_RESPONSE:
                    {
                        Light_Info li;
                        // The raw reading is big-endian unsigned, from 0 to 65535. Only the exact
                        // byte value 1 counts as a notification.
                        li.raw = (cmd[1] << 8) | cmd[2];
                        li.percent = cmd[3];
                        li.notification = (cmd[4] == 1) ? true : false;
                        receivedCmd.info = li;
                    }
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_PROX_RESPONSE:
                    {
                        Light_Info li;
                        li.raw = (cmd[1] << 8) | cmd[2];
                        li.percent = cmd[3];
                        li.notification = (cmd[4] == 1) ? true : false;
                        receivedCmd.info = li;
                    }
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_MIC_RESPONSE:
                    receivedCmd.info = (short)((cmd[1] << 8) | cmd[2]);
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_ACC_RESPONSE:
                    ProcessL8AccAnswer(cmd, ref receivedCmd);
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_UID_RESPONSE:
                    {
                        // The device ID is taken as 12 bytes.
                        byte[] info = new byte[12];
                        Array.Copy(cmd, 1, info, 0, 12);
                        receivedCmd.info = info;
                    }
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_VERSIONS_RESPONSE:
                    {
                        byte[] info = new byte[9];
                        Array.Copy(cmd, 1, info, 0, 9);
                        receivedCmd.info = info;
                    }
                    m_OnCommand(receivedCmd);
                    break;
                case SLCP_COMMAND.CMD_L8_FRAMEGRAB_RESPONSE:
                    {
                        // A frame grab holds 128 bytes, which is 64 LEDs at 2 bytes each, the same
                        // layout SetRGBMatrix sends.
                        byte[] info = new byte[128];
                        Array.Copy(cmd, 1, info, 0, 128);
                        receivedCmd.info = info;
                    }
                    m_OnCommand(receivedCmd);
                    break;

                case SLCP_COMMAND.CMD_L8_TRACE_MSG:
                    {
                        // A trace message is 2 bytes. The caller can look them up in
                        // L8_TRACE_ERROR_TEXTS or L8_TRACE_INFO_TEXTS.
                        byte[] info = new byte[2];
                        Array.Copy(cmd, 1, info, 0, 2);
                        receivedCmd.info = info;
                        m_OnCommand(receivedCmd);
                    }
                    break;

                case SLCP_COMMAND.CMD_L8_SENSORS_THRESHOLDS_RESPONSE:
                    {
                        Sensors_Th sensorth;
                        // Six big-endian 16-bit values, in the same byte order SetSensorTh sends
                        // them. For example, 0x03 0xE8 gives 1000.
                        sensorth.noise_min = (cmd[1] << 8) | cmd[2];
                        sensorth.noise_max = (cmd[3] << 8) | cmd[4];
                        sensorth.prox_min = (cmd[5] << 8) | cmd[6];
                        sensorth.prox_max = (cmd[7] << 8) | cmd[8];
                        sensorth.ambient_min = (cmd[9] << 8) | cmd[10];
                        sensorth.ambient_max = (cmd[11] << 8) | cmd[12];

                        receivedCmd.info = sensorth;
                        m_OnCommand(receivedCmd);
                    }
                    break;

                case SLCP_COMMAND.CMD_L8_NOTIFAPPS_SILENCE_RESPONSE:
                    {
                        bool bsilence;

                        // Only the value 1 means silenced.
                        bsilence = (cmd[1] == 1) ? true : false;
                        receivedCmd.info = bsilence;
                        m_OnCommand(receivedCmd);
                    }
                    break;
            }
        }

        /// <summary>
        /// Listener thread, reads incoming bytes and assembles them into packets
        /// </summary>
        private void ListenerThread()
        {
            byte[] pBuff = new byte[1];
            byte cBuff, FSM = 0, crc;
            int msgSize = 0, cIndex = 0;
            // States: 0 waits for AA, 1 expects 55, 2 reads the length, 3 fills the payload, 4
            // checks the CRC. Any mismatch returns to state 0.
            byte[] cmd = new byte[MAX_SLCP_PAYLOAD];
            // The CRC here must match the one used in Send, or every frame fails to verify.
            CRC8Calc crc8 = new CRC8Calc(CRC8_POLY.CRC8_CCITT);

            while (true)
            {
                try
                {
                    // One byte is read at a time, so the state machine can resync from any point
                    // in the stream.
                    if (m_Read(pBuff, 0, 1) == 1)
                    {
                        cBuff = pBuff[0];
                        switch (FSM)
                        {
                            case 0:
                                if (cBuff == HEADER_MSB)
                                    ++FSM;
                                break;
                            case 1:
                                if (cBuff == HEADER_LSB)
                                    ++FSM;
                                else
                                    FSM = 0;
                                break;
                            case 2:
                                msgSize = cBuff;
                                // A new buffer is made for each frame. The callbacks get this
                                // array, and the next frame does not overwrite it.
                                cmd = new byte[msgSize];
                                ++FSM;
                                cIndex = 0;
                                // A zero length has no payload to check, so it restarts the
                                // search. The upper test never fires because a byte cannot exceed
                                // 255.
                                if (msgSize == 0 || msgSize > MAX_SLCP_PAYLOAD)
                                    FSM = 0;
                                break;
                            case 3:
                                cmd[cIndex++] = cBuff;
                                if (cIndex == msgSize)
                                    ++FSM;
                                break;
                            case 4:
                                crc = cBuff;
                                byte calccrc = crc8.Checksum(cmd);

                                // The state resets before dispatch. Whether the CRC matches or
                                // not, the next byte is treated as a possible header start.
                                FSM = 0;
                                if (crc == calccrc)
                                {
                                    if (m_OnRawReceive != null)
                                        m_OnRawReceive(cmd);
                                    ProcessCommand(cmd);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // A read that returns anything other than 1 byte only yields the time
                        // slice. This spins if the read delegate returns at once with no data.
                        Thread.Sleep(0);
                    }
                }
                catch (ThreadAbortException)
                {
                    break;
                }
                catch (Exception)
                {
                    // A read that keeps failing, as on a closed port, is retried every 100 ms
                    // rather than in a tight loop.
                    Thread.Sleep(100);
                }
            }

        }
        /// <summary>
        /// Start the background worker threads
        /// </summary>
        public void Start()
        {
            // A second Start while running does nothing. The flag is not synchronized, so
            // concurrent calls may each start threads.
            if (m_bRunning == true)
                return;

            m_bRunning = true;
            SLCPWorker = new Thread(new ThreadStart(WorkerThread));
            SLCPListener = new Thread(new ThreadStart(ListenerThread));
            SLCPWorker.Start();
            SLCPListener.Start();
        }

        /// <summary>
        /// Enqueues a packet to be sent
        /// </summary>
        /// <param name="cmd">Raw bytes of the packet to be sent</param>
        public void EnqueueCommand(byte[] cmd)
        {
            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a byte sequence
        /// </summary>
        /// <param name="data">The source</param>
        /// <param name="size">Size of the sequence</param>
        void Send(byte[] data, int size)
        {
            // The length is one byte, so a longer payload is refused rather than sent with a
            // wrapped length.
            if (size > MAX_SLCP_PAYLOAD)
                throw new ArgumentException("The payload does not fit in one frame", "data");

            // The frame is the header (2), the length (1), the payload and the CRC (1). For
            // example, a 6-byte payload gives a 10-byte frame.
            byte[] pSend = new byte[size + 2 + 1 + 1];
            byte crc;
            CRC8Calc crc8 = new CRC8Calc(CRC8_POLY.CRC8_CCITT);
            // The CRC covers only the payload, not the header or the length byte.
            crc = crc8.Checksum(data);
            pSend[0] = HEADER_MSB;
            pSend[1] = HEADER_LSB;
            pSend[2] = (byte)size;
            for (int i = 0; i < size; ++i)
                pSend[3 + i] = data[i];

            pSend[3 + size] = crc;
            if (m_Write != null)
                m_Write(pSend, 0, size + 2 + 1 + 1);
        }

        /// <summary>
        /// Enqueues an RGB LED command
        /// </summary>
        /// <param name="rgbi">The RGB led to be sent</param>
        public void SetRGBLed(RGBLed_Info rgbi)
        {
            // Colour bytes go out in the order blue, green, red.
            byte[] cmd = new byte[6];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_LED_SET;
            cmd[1] = (byte)rgbi.x;
            cmd[2] = (byte)rgbi.y;
            cmd[3] = (byte)rgbi.color.b;
            cmd[4] = (byte)rgbi.color.g;
            cmd[5] = (byte)rgbi.color.r;

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Enqueues a SuperLED command
        /// </summary>
        /// <param name="color">RGB color for the superled</param>
        public void SetSuperLed(RGBLed color)
        {
            byte[] cmd = new byte[4];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_SUPERLED_SET;
            cmd[1] = (byte)color.b;
            cmd[2] = (byte)color.g;
            cmd[3] = (byte)color.r;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to show a stored L8y
        /// </summary>
        /// <param name="idx">Index of the stored L8y</param>
        public void SetStoredLighty(int idx)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_SET_STORED_L8Y;
            cmd[1] = (byte)idx;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to delete a stored L8y
        /// </summary>
        /// <param name="idx">Index of the stored L8y</param>
        public void DeleteStoredLighty(int idx)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_DELETE_L8Y;
            cmd[1] = (byte)idx;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to read a stored L8y
        /// </summary>
        /// <param name="idx">Index of the stored L8y</param>
        public void ReadStoredLighty(int idx)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_READ_L8Y;
            cmd[1] = (byte)idx;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Stores the raw bytes from an 8x8 LED matrix into a byte array to organize them into a packet
        /// </summary>
        /// <param name="matrix">Source frame</param>
        public void SetRGBMatrix(RGBLed[][] matrix)
        {
            int cnt = 1;
            // 1 id byte plus 64 LEDs times 2 bytes gives 129. Each LED is 4-bit colour: the first
            // byte holds blue in its low nibble, the second holds green in the high nibble and red
            // in the low nibble.
            byte[] cmd = new byte[129];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_MATRIX_SET;

            /*Fill command*/
            for (int i = 0; i < 8; ++i)
                for (int j = 0; j < 8; ++j)
                {
                    // The matrix must be 8 by 8 or larger, or indexing throws. Components above 15
                    // lose their high bits.
                    cmd[cnt++] = (byte)(matrix[i][j].b & 0xF);
                    cmd[cnt++] = (byte)((matrix[i][j].g << 4) & 0xF0 | (matrix[i][j].r & 0x0F));
                }


            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to store a L8y into the LANSAVAN's EEPROM
        /// </summary>
        public void StoreL8ty(RGBLed[][] matrix)
        {
            int cnt = 1;
            byte[] cmd = new byte[129];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_STORE_L8Y;

            /*Fill command*/
            for (int i = 0; i < 8; ++i)
                for (int j = 0; j < 8; ++j)
                {
                    cmd[cnt++] = (byte)(matrix[i][j].b & 0xF);
                    cmd[cnt++] = (byte)((matrix[i][j].g << 4) & 0xF0 | (matrix[i][j].r & 0x0F));
                }


            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to store a frame into the LANSAVAN's EEPROM
        /// </summary>
        public void StoreFrame(RGBLed[][] matrix)
        {
            int cnt = 1;
            byte[] cmd = new byte[129];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_STORE_FRAME;

            /*Fill command*/
            for (int i = 0; i < 8; ++i)
                for (int j = 0; j < 8; ++j)
                {
                    cmd[cnt++] = (byte)(matrix[i][j].b & 0xF);
                    cmd[cnt++] = (byte)((matrix[i][j].g << 4) & 0xF0 | (matrix[i][j].r & 0x0F));
                }


            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a packet to update the LANSAVAN's scrolling text
        /// </summary>
        /// <param name="text">Text to print</param>
        /// <param name="loop">If the text is to be scrolled indefinitely</param>
        /// <param name="speed">Scrolling speed</param>
        /// <param name="color">Color of the letters</param>
        public void SetText(string text, bool loop, int speed, RGBLed color)
        {
            // Each char is truncated to its low byte. Text longer than 249 chars does not fit in
            // one frame and is not sent.
            byte[] cmd = new byte[6 + text.Length];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_SET_TEXT;
            cmd[1] = 0; // default to no loop

            if (loop)
                cmd[1] = 1;

            cmd[2] = (byte)speed;

            // The text colour is sent as red, green, blue, the reverse of the LED commands, masked
            // to 4 bits each.
            cmd[3] = (byte)(color.r & 0xF);
            cmd[4] = (byte)(color.g & 0xF);
            cmd[5] = (byte)(color.b & 0xF);

            for (int i = 0; i < text.Length; ++i)
                cmd[i + 6] = (byte)text[i];

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a packet to clear the RGB matrix
        /// </summary>
        /// <param name="fadeOut">To be faded out or just put to off</param>
        public void ClearRGBMatrix(bool fadeOut)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_MATRIX_OFF;

            if (fadeOut)
                cmd[1] = 1;
            else
                cmd[1] = 0;


            CommandsQueue.Enqueue(cmd);

        }
        /// <summary>
        /// Sends a ping packet
        /// </summary>
        public void SendPing()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_PING;

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Sends a reset packet
        /// </summary>
        public void SendReset()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_RESET;

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Sends a LANSAVAN voltage query
        /// </summary>
        public void QueryL8Voltage()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_VOLTAGE_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a LANSAVAN battery charge status query
        /// </summary>
        public void QueryL8ChargeStatus()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_BATCHG_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a LANSAVAN VBUS voltage query
        /// </summary>
        public void QueryL8VBUSVoltage()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_VBUS_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a LANSAVAN Temperature query
        /// </summary>
        public void QueryL8Temp()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_TEMP_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a LANSAVAN MCU Temperature query
        /// </summary>
        public void QueryL8MCUTemp()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_MCUTEMP_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a LANSAVAN ambient light query
        /// </summary>
        public void QueryL8AmbientLight()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_AMBIENT_QUERY;

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Sends a LANSAVAN proximity query
        /// </summary>
        public void QueryL8Proximity()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_PROX_QUERY;

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Sends a LANSAVAN accelerometer query
        /// </summary>
        public void QueryL8Acc()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_ACC_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a LANSAVAN noise sensor query
        /// </summary>
        public void QueryL8Noise()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_MIC_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Sends a LANSAVAN MCU ID query
        /// </summary>
        public void QueryL8MCUID()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_UID_QUERY;

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Sends a LANSAVAN Versions query
        /// </summary>
        public void QueryL8Versions()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_VERSIONS_QUERY;

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Enqueues a DFU bootloader request packet
        /// </summary>
        public void EnterDFU()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_BOOTLOADER;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a LANSAVAN Initialization status request packet
        /// </summary>
        public void QueryL8InitStatus()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_INIT_STATUS_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a LANSAVAN User memory erase request packet
        /// </summary>
        public void EraseUserMemory()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_DELETE_USER_MEMORY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a LANSAVAN App Run command
        /// </summary>
        /// <param name="app_idx">Index to be ran</param>
        /// <param name="parameters">Optional parameters to be sent</param>
        public void AppRun(int app_idx, string parameters)
        {
            byte[] cmd;
            // Only the exact empty string skips parameters. A null string goes into string_to_byte
            // and throws.
            if (parameters == "")
            {
                cmd = new byte[2];
                cmd[0] = (byte)SLCP_COMMAND.CMD_L8_APP_RUN;
                cmd[1] = (byte)app_idx;
            }
            else
            {
                byte[] str = string_to_byte(parameters);
                cmd = new byte[2 + str.Length];
                cmd[0] = (byte)SLCP_COMMAND.CMD_L8_APP_RUN;
                cmd[1] = (byte)app_idx;

                Buffer.BlockCopy(str, 0, cmd, 2, str.Length);
            }
            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a LANSAVAN App Stop command
        /// </summary>
        public void AppStop()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_APP_STOP;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a LANSAVAN gameapp command to set the LightY mode (just like the game)
        /// </summary>
        /// <param name="light_mode"></param>
        /// <param name="delay"></param>
        /// <param name="superled_inv"></param>
        public void AppRun_LightMode(int light_mode, int delay, int superled_inv)
        {
            byte[] cmd = new byte[5];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_APP_RUN;
            // This sends app index 3 with three single-byte arguments.
            cmd[1] = 0x03;
            cmd[2] = (byte)light_mode;
            cmd[3] = (byte)delay;
            cmd[4] = (byte)superled_inv;

            CommandsQueue.Enqueue(cmd);

        }

        /// <summary>
        /// Enqueues a command to get the number of notification apps stored in memory
        /// </summary>
        public void GetNumNotifApps()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOTIFAPPS_NUM_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to get the information about the notification application asked (only visible information if extended is false, else all information)
        /// </summary>
        /// <param name="idx">Position 0,15</param>
        /// <param name="extended">Try for all information or just visible info</param>
        public void GetNotifApp(int idx, bool extended)
        {
            byte[] cmd = new byte[3];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOTIFAPP_QUERY;
            cmd[1] = (byte)idx;
            if (extended)
                cmd[2] = 1;
            else
                cmd[2] = 0;

            CommandsQueue.Enqueue(cmd);
        }

        public void EnableAllNotifications(bool enable)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOTIFAPPS_ENABLE_ALL;
            if (enable)
                cmd[1] = 1;
            else
                cmd[1] = 0;

            CommandsQueue.Enqueue(cmd);
        }
        //queries
        public void QueryNotificationsSilence()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOTIFAPPS_SILENCE_QUERY;


            CommandsQueue.Enqueue(cmd);
        }

        public void SetNotificationsSilence(bool silence)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOTIFAPPS_SILENCE;

            if (silence)
                cmd[1] = 1;
            else
                cmd[1] = 0;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Stores a notification application into the eeprom (MUST BE preceded by a message for extended notifications)
        /// </summary>
        public void StoreNotifApp()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOTIFAPP_STORE;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to enable / disable a notification with index from the eeprom
        /// </summary>
        /// <param name="idx"></param>
        /// <param name="enable"></param>
        public void EnableNotifApp(int idx, bool enable)
        {
            byte[] cmd = new byte[3];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOTIFAPP_ENABLE;
            cmd[1] = (byte)idx;
            if (enable)
                cmd[2] = 1;
            else
                cmd[2] = 0;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to set the 'low brightness' mode level
        /// </summary>
        /// <param name="brightness"></param>
        public void SetBrightness(int brightness)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_SET_LOW_BRIGHTNESS;
            cmd[1] = (byte)brightness;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to query the current matrix
        /// </summary>
        public void GetCurrentMatrix()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_FRAMEGRAB_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to power off the device
        /// </summary>
        public void PowerOff()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_POWEROFF;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to turn on or off the status light for notifications
        /// </summary>
        /// <param name="enable"></param>
        public void EnableStatusLeds(bool enable)
        {
            byte[] cmd = new byte[2];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_STATUSLEDS_ENABLE;

            if (enable)
                cmd[1] = 1;
            else
                cmd[1] = 0;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueues a command to query for the sensors' thresholds
        /// </summary>
        public void QuerySensorTh()
        {
            byte[] cmd = new byte[1];
            cmd[0] = (byte)SLCP_COMMAND.CMD_L8_SENSORS_THRESHOLDS_QUERY;

            CommandsQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Enqueue a command to set a sensors' threshold (Use macros for the 'sensor' argument)
        /// </summary>
        /// <param name="sensor">Macros: SENSORS_THRESHOLDS_NOISE, SENSORS_THRESHOLDS_PROX, SENSORS_THRESHOLDS_AMBIENT</param>
        /// <param name="min">Minimum raw value</param>
        /// <param name="max">Maximum raw value</param>
        public void SetSensorTh(int sensor, int min, int max)
        {
            // Min and max are sent big-endian, 2 bytes each, so only values from 0 to 65535
            // round-trip. Any sensor value other than 1 or 2 selects the ambient threshold
            // command.
            byte[] cmd = new byte[5];

            if (sensor == 1) //SENSORS_THRESHOLDS_NOISE 
                cmd[0] = (byte)SLCP_COMMAND.CMD_L8_NOISE_THRESHOLDS_SET;
            else if (sensor == 2) //SENSORS_THRESHOLDS_PROX
                cmd[0] = (byte)SLCP_COMMAND.CMD_L8_PROX_THRESHOLDS_SET;
            else
                cmd[0] = (byte)SLCP_COMMAND.CMD_L8_AMB_THRESHOLDS_SET;


            cmd[1] = (byte)((min >> 8) & 0xFF);
            cmd[2] = (byte)(min & 0xFF);

            cmd[3] = (byte)((max >> 8) & 0xFF);
            cmd[4] = (byte)(max & 0xFF);

            CommandsQueue.Enqueue(cmd);
        }
        /// <summary>
        /// Stops the background worker threads
        /// </summary>
        public void Stop()
        {
            // Threads are aborted, then joined. If Start was never called, Join on null throws,
            // and the catch below hides it.
            m_bRunning = false;

            try
            {
                if (SLCPWorker != null)
                    SLCPWorker.Abort();
                if (SLCPListener != null)
                    SLCPListener.Abort();

                SLCPListener.Join();
                SLCPWorker.Join();
            }
            catch (Exception)
            {
            }

        }

        public byte[] string_to_byte(string text)
        {
            // Parses hex text such as "0A-FF" or "0a ff" into bytes. An odd digit count makes
            // Substring throw on the last digit, and non-hex characters make Convert throw.
            text = text.Replace("-", "");
            text = text.Replace(" ", "");
            byte[] arr = new byte[text.Length / 2];
            for (int i = 0; i < text.Length; i += 2)
            {
                arr[i / 2] = Convert.ToByte(text.Substring(i, 2), 16);
            }

            return arr;
        }

        /*THE* queue*/
        private Queue CommandsQueue;

        /*Delegates*/
        private WriteFunction m_Write;
        private ReadFunction m_Read;
        private OnCommand m_OnCommand;
        private OnRawSend m_OnRawSend;
        private OnRawReceive m_OnRawReceive;


        /*Threads*/
        private Thread SLCPWorker;
        private Thread SLCPListener;
        public bool m_bRunning;

    }














}
