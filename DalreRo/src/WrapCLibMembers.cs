/*
 * Thin wrappers that pass the stored native handles m_entropy and m_userid_and_number to the
 * matching native functions and return their results unchanged, for Dpapi entropy and for
 * generating and confirming keys.
 */
namespace DalreRo
{
    public partial class WrapCEntropy
    {
        // Dpapi に渡すエントロピー
        public unsafe byte[] getEntropy()
        {
            return Entropy.Entropy_get(m_entropy);
        }
    }

    public partial class WrapCUserIdAndNumber
    {
        public unsafe string KeyGenerator(string key, int serial_number)
        {
            return UserIdAndNumber.UserIdAndNumber_key_generator(m_userid_and_number, key, serial_number);
        }

        public unsafe bool KeyConfirm(string id_str, string pass_str)
        {
            return UserIdAndNumber.UserIdAndNumber_key_confirm(m_userid_and_number, id_str, pass_str);
        }
    }
}
