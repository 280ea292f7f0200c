/*
 * Polls an ID card reader through the native SynIDCardAPI.dll and hands each successfully read
 * card to ReadCardCompleted. StartRead runs a background loop that reads the structured card
 * message every second and never stops on success. Read runs a loop that parses the raw base
 * message and stops after the first card or when no reader is found. EndRead clears the shared
 * _isRead flag, so either loop exits, and it closes the last port. Each attempt opens the port
 * returned by Syn_FindReader, calls find, select and read in that order, and closes the port
 * again.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace CommonHelper
{
    public class IdCardReadHelper
    {
        private int _port;

        /// <summary>
        /// Every import uses the same library with StdCall and ANSI settings; the code treats a
        /// return of 0 as success, and passes ref Byte parameters as ref array[0] so the native
        /// side writes into that managed array.
        /// </summary>
        [DllImport("SynIDCardAPI.dll", SetLastError = true, CharSet =
        CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 Syn_SetMaxRFByte(Int32 iPort, Byte ucByte, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_GetCOMBaud(Int32 iPort, ref UInt32 puiBaudRate);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetCOMBaud(Int32 iPort, UInt32 uiCurrBaud, UInt32 uiSetBaud);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_OpenPort(Int32 iPort);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ClosePort(Int32 iPort);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ResetSAM(Int32 iPort, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_GetSAMStatus(Int32 iPort, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_GetSAMID(Int32 iPort, ref Byte pucSAMID, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_GetSAMIDToStr(Int32 iPort, ref Byte pcSAMID, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_StartFindIDCard(Int32 iPort, ref Byte pucIIN, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SelectIDCard(Int32 iPort, ref Byte pucSN, Int32 iIfOpen);

        /// <summary>
        /// Takes caller-allocated unmanaged buffers for the two messages and reports the written
        /// lengths through the ref arguments.
        /// </summary>
        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ReadBaseMsg(Int32 iPort,IntPtr pucCHMsg, ref UInt32 puiCHMsgLen, IntPtr pucPHMsg, ref UInt32 puiPHMsgLen, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ReadIINSNDN(Int32 iPort, ref Byte pucIINSNDN, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ReadBaseMsgToFile(Int32 iPort, ref Byte pcCHMsgFileName, ref UInt32 puiCHMsgFileLen, ref Byte pcPHMsgFileName, ref UInt32 puiPHMsgFileLen, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ReadIINSNDNToASCII(Int32 iPort, ref Byte pucIINSNDN, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ReadNewAppMsg(Int32 iPort, ref Byte pucAppMsg, ref UInt32 puiAppMsgLen, Int32 iIfOpen);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_GetBmp(Int32 iPort, ref Byte Wlt_File);

        /// <summary>
        /// Fills the IDCardData structure passed by reference.
        /// </summary>
        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_ReadMsg(Int32 iPortID, Int32 iIfOpen, ref IDCardData pIDCardData);

        /// <summary>
        /// The result is used as the reader's port number when it is greater than 1000; any other
        /// value counts as no reader.
        /// </summary>
        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_FindReader();

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetPhotoPath(Int32 iOption, ref Byte cPhotoPath);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetPhotoType(Int32 iType);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetPhotoName(Int32 iType);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetSexType(Int32 iType);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetNationType(Int32 iType);
        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetBornType(Int32 iType);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetUserLifeBType(Int32 iType);

        [DllImport("SynIDCardAPI.dll", SetLastError=true, CharSet=
        CharSet.Ansi, ExactSpelling=false, CallingConvention=CallingConvention.StdCall)]
        public static extern Int32 Syn_SetUserLifeEType(Int32 iType, Int32 iOption);

        /// <summary>
        /// Raised with the card data on the polling task's thread, so handlers that touch UI must
        /// marshal back themselves.
        /// </summary>
        public event ReadCardCompletedHandel ReadCardCompleted;

        /// <summary>
        /// Continuous mode: polling goes on after a successful read until EndRead; a second call
        /// while a loop runs does nothing.
        /// </summary>
        public void StartRead()
        {
            CreateReadThread();
        }

        /// <summary>
        /// Loops exit at their next flag check. A read already in progress can finish, but its
        /// event is dropped because OnReadCardCompleted checks _isRead. Errors from closing the
        /// port, including a missing library, are ignored.
        /// </summary>
        public void EndRead()
        {
            _isRead = false;
            try
            {
                // _port holds the last port opened by any of the read methods.
                Syn_ClosePort(_port);
            }
            catch (Exception)
            {
            }
        }

        private void CreateReadThread()
        {
            if (_isRead) return;
            _isRead = true;
            // Polls about once per second and does not stop on success, unlike the loop in Read.
            Task.Factory.StartNew(() =>
             {
                 while (true)
                 {
                     if (_isRead == false) return;
                     ReadIdCard();
                     System.Threading.Thread.Sleep(1000);
                 }
             });
        }

        /// <summary>
        /// Only the status from Syn_ReadMsg decides success; the find and select statuses are
        /// overwritten without being checked.
        /// </summary>
        private bool ReadIdCard()
        {
            try
            {
                var port = Syn_FindReader();
                if (port > 1000)
                {
                    //卡机连接
                    int st;
                    var port2 = port;   //串口 传USB的端口号
                    _port = port2;
                    // Everything below runs only if the port opens; when it does not, no close is
                    // attempted.
                    if (Syn_OpenPort(port2) == 0)   //成功返回为0，有错误返回错误代码
                    {
                        //读取身份证
                        if (Syn_SetMaxRFByte(port2, 80, 0) == 0)
                        {
                            // 4- and 8-byte buffers receive the output of the find and select
                            // calls; their contents are not read afterwards.
                            var icc = new byte[4];
                            var sn = new byte[8];
                            var card = new IDCardData();

                            var stopwatch = new System.Diagnostics.Stopwatch();
                            stopwatch.Start();
                            st = Syn_StartFindIDCard(port2, ref icc[0], 0);

                            st = Syn_SelectIDCard(port2, ref sn[0], 0);

                            st = Syn_ReadMsg(port2, 0, ref card);
                            stopwatch.Stop();
                            // Prints the elapsed seconds and the read status to the console on
                            // each attempt.
                            Console.WriteLine(stopwatch.Elapsed.TotalSeconds + "  " + st);
                            if (st == 0)
                            {
                                // The port is closed before the event is raised, so handlers run
                                // with the reader released.
                                Syn_ClosePort(port2);
                                OnReadCardCompleted(card);
                                return true;
                            }
                        }

                        // Reached when setting the RF byte count or reading the message fails; the
                        // port is closed before the next attempt.
                        Syn_ClosePort(port2);
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                Log.SaveAs("读取身份证失败", e);
                return false;
            }
        }
        /// <summary>
        /// Cleared by ReadIdCardBase when no reader is found; the Read loop sets it back to true as
        /// it exits, so the next Read call searches again.
        /// </summary>
        private bool isCardConnect = true;
        /// <summary>
        /// Run flag shared by both polling loops; it also gates OnReadCardCompleted, and because
        /// both loops check it, only one loop runs at a time.
        /// </summary>
        private bool _isRead = false;
        /// <summary>
        /// One-shot mode: waits a second before each attempt and stops after the first card or when
        /// no reader is present; it is ignored while any loop is running.
        /// </summary>
        public void Read()
        {
            if (!isCardConnect) return;

            if (_isRead) return;
            _isRead = true;
            Task.Factory.StartNew(
             () =>
             {
                 while (true)
                 {
                     if (!isCardConnect)
                     {
                         //未找到读卡器：停止读取，下次 Read 时重新查找
                         isCardConnect = true;
                         _isRead = false;
                         return;
                     }

                     if (_isRead == false) return;
                     System.Threading.Thread.Sleep(1000);
                     var cardData = new IDCardData();
                     // The event is raised before _isRead is cleared, because OnReadCardCompleted
                     // drops the event once the flag is false.
                     if (ReadIdCardBase(ref cardData))
                     {
                         OnReadCardCompleted(cardData);
                         _isRead = false;
                     }
                 }
             });
        }
        /// <summary>
        /// Reads the raw base message into two unmanaged buffers and slices the text buffer into
        /// fixed-width fields; it sets isCardConnect to false when no reader is found.
        /// </summary>
        private bool ReadIdCardBase(ref IDCardData cardData)
        {
            try
            {
                var port = Syn_FindReader();
                int st;
                var isSuccess = false;
                if (port > 1000)
                {
                    //卡机连接
                    var port2 = port;   //串口 传USB的端口号
                    _port = port2;
                    if (Syn_OpenPort(port2) == 0)   //成功返回为0，有错误返回错误代码
                    {
                        System.Threading.Thread.Sleep(5);
                        //读取身份证
                        if (Syn_SetMaxRFByte(port2, 80, 0) == 0)
                        {
                            System.Threading.Thread.Sleep(5);
                            var icc = new byte[4];
                            var sn = new byte[8];
                            var card = new IDCardData();

                            var stopwatch = new System.Diagnostics.Stopwatch();
                            stopwatch.Start();
                            st = Syn_StartFindIDCard(port2, ref icc[0], 0);
                            st = Syn_SelectIDCard(port2, ref sn[0], 0);

                            // Space-filled strings passed through StringToHGlobalAnsi give
                            // unmanaged buffers of 257 and 1025 bytes, terminator included; both
                            // are freed after the read call returns, whatever its status.
                            string sample = new string(' ', 256); // 256 bytes  
                            string sample2 = new string(' ', 1024); // 1024 bytes  
                                                                    // to send it to C/C++  
                                                                    //We convert to ANSI with memory allocation at the same time  
                            IntPtr pStr = Marshal.StringToHGlobalAnsi(sample);
                            IntPtr pStr2 = Marshal.StringToHGlobalAnsi(sample2);
                            uint puiCHMsgLen = 0;
                            uint puiPHMsgLen = 0;
                            st = Syn_ReadBaseMsg(port2, pStr, ref puiCHMsgLen, pStr2, ref puiPHMsgLen, 0);

                            if (st == 0)
                            {
                                // The text message is read as UTF-16 up to the first null
                                // character.
                                var cMsg =
                                    Marshal.PtrToStringUni(pStr);

                                char[] charmsg = cMsg.ToCharArray();


                                // Fixed character offsets: Name 0-14, Sex 15, Nation 16-17, Born
                                // 18-25, Address 26-60, IDCardNo 61-78, GrantDept 79-93,
                                // UserLifeBegin 94-101 and UserLifeEnd 102-109, 110 characters in
                                // all. Trim strips padding from Name, Address and GrantDept. A
                                // shorter message makes the string constructor throw, which the
                                // catch turns into false.
                                card.Name = new string(charmsg, 0, 15).Trim();
                                card.Sex = new string(charmsg, 15, 1);
                                card.Nation = new string(charmsg, 16, 2);
                                card.Born = new string(charmsg, 18, 8);
                                card.Address = new string(charmsg, 26, 35).Trim();
                                card.IDCardNo = new string(charmsg, 61, 18);
                                card.GrantDept = new string(charmsg, 79, 15).Trim();
                                card.UserLifeBegin = new string(charmsg, 94, 8);
                                card.UserLifeEnd = new string(charmsg, 102, 8);


                                cardData = card;
                                isSuccess = true;
                            }
                            Marshal.FreeHGlobal(pStr);
                            Marshal.FreeHGlobal(pStr2);
                        }

                        Syn_ClosePort(port2);
                    }
                }
                else
                {
                    // No reader was found, so the Read loop stops at its next iteration.
                    isCardConnect = false;
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                Log.SaveAs("读取身份证失败", e);
                return false;
            }
        }
        /// <summary>
        /// Follows the same sequence as ReadIdCardBase but reads the structured message through
        /// Syn_ReadMsg, pauses 5 ms between the native calls, and returns the card through the ref
        /// argument.
        /// </summary>
        private bool ReadIdCard(ref IDCardData cardData)
        {
            try
            {
                var port = Syn_FindReader();
                int st;
                var isSuccess = false;
                if (port > 1000)
                {
                    //卡机连接
                    var port2 = port;   //串口 传USB的端口号
                    _port = port2;
                    if (Syn_OpenPort(port2) == 0)   //成功返回为0，有错误返回错误代码
                    {
                        System.Threading.Thread.Sleep(5);
                        //读取身份证
                        if (Syn_SetMaxRFByte(port2, 80, 0) == 0)
                        {
                            System.Threading.Thread.Sleep(5);
                            var icc = new byte[4];
                            var sn = new byte[8];
                            var card = new IDCardData();

                            var stopwatch = new System.Diagnostics.Stopwatch();
                            stopwatch.Start();
                            st = Syn_StartFindIDCard(port2, ref icc[0], 0);
                            System.Threading.Thread.Sleep(5);
                            st = Syn_SelectIDCard(port2, ref sn[0], 0);
                            System.Threading.Thread.Sleep(5);
                            st = Syn_ReadMsg(port2, 0, ref card);
                            stopwatch.Stop();
                            if (st == 0)
                            {
                                cardData = card;
                                isSuccess = true;
                            }
                        }

                        Syn_ClosePort(port2);
                    }
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                Log.SaveAs("读取身份证失败", e);
                return false;
            }
        }

        /// <summary>
        /// Drops the card when no loop is active or when nothing is subscribed.
        /// </summary>
        private void OnReadCardCompleted(IDCardData idCard)
        {
            if (_isRead == false) return;
            if (this.ReadCardCompleted == null) return;
            this.ReadCardCompleted(idCard);
        }
    }
}
