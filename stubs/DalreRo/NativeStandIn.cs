// DalreRo のネイティブ (C++) 側の代替 (stand-in)。
// 本物の C++ ライブラリは入手できないため、WrapCLib が呼ぶメンバーだけを持つ。
// ライセンス部品なので: 試用記録は無く (check_id は常に false)、キー確認は常に拒否し、
// キー生成はキーを作らない。Entropy は Dpapi に渡すエントロピーのバイト列を返す。
namespace DalreRo
{
    internal unsafe struct Entropy
    {
        private static readonly byte[] c_entropy = new byte[] { 0x43, 0x79, 0x72, 0x69, 0x4e, 0x69, 0x61, 0x52, 0x65, 0x70, 0x6f, 0x72, 0x74 };

        public static byte[] Entropy_get(Entropy* entropy)
        {
            return (byte[])c_entropy.Clone();
        }

        public static void* Entropy_delete(Entropy* entropy) { return null; }
    }

    internal unsafe struct TrialCheck
    {
        // 試用記録は無い
        public static bool TrialCheck_check_id(TrialCheck* trial_check) { return false; }
        public static int TrialCheck_year(TrialCheck* trial_check) { return 0; }
        public static int TrialCheck_month(TrialCheck* trial_check) { return 0; }
        public static int TrialCheck_day(TrialCheck* trial_check) { return 0; }
        public static void* TrialCheck_delete(TrialCheck* trial_check) { return null; }
    }

    internal unsafe struct UserIdAndNumber
    {
        // キーは作らない
        public static string UserIdAndNumber_key_generator(UserIdAndNumber* user_id_and_number, string key, int serial_number) { return ""; }
        // すべてのキーを拒否する
        public static bool UserIdAndNumber_key_confirm(UserIdAndNumber* user_id_and_number, string id_str, string pass_str) { return false; }
        public static void* UserIdAndNumber_delete(UserIdAndNumber* user_id_and_number) { return null; }
    }
}
