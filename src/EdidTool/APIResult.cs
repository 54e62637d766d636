/*
 * Plain property bags for server replies: QrMsg and RegisterInfo carry a numeric code and msg
 * alongside payload text, and MachineItem holds a single machine code.
 */
namespace EdidTool
{
    public class MachineItem
    {
        public string machine_code { get; set; }
    }

    public class QrMsg
    {
        public int code
        { get; set; }

        public string msg
        { get; set; }

        public string QrCode
        { get; set; }
        public string out_trade_no
        {  get; set; }

        public bool is_auth {  get; set; }
        public string data { get; set; }    
    }

    public class RegisterInfo
    {
        public int code
        { get; set; }

        public string msg
        { get; set; }

        public string data
        { get; set; }
    }
}
