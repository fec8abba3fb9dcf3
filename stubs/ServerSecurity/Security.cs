// Stand-in for the activation server's online security-key pairing service, which is not part
// of this project. It is not rebuilt: the pairing is never confirmed, so the server refuses.
namespace ServerSecurity
{
    public class Security
    {
        public static bool CheckSecurityOnlinePairing()
        {
            return false;
        }
    }
}
