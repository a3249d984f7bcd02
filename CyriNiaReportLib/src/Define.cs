/*
 * Holds shared constants for the library: database error codes, regex pattern strings, output data
 * type codes, return codes, update modes with their display labels, and window captions.
 * WildCardMatchEvaluator turns one regex match into a regex fragment, mapping ? and * to their
 * wildcard meanings and escaping any other text.
 */
using System;
using System.Text.RegularExpressions;

namespace CyriNiaReportLib
{
	public class Define
	{
		public class DbExc
		{
			/// <summary>
			/// These are SQLSTATE values, and 28P01 and 42P01 are the codes PostgreSQL uses for a
			/// wrong password and a missing table.
			/// </summary>
			public static readonly string invalid_authorization_specification = @"28000";
			public static readonly string invalid_password = @"28P01";
			public static readonly string undefined_table = "42P01";
		}

		public class Regex
		{
			/// <summary>
			/// Matches zero or more whitespace characters, including the full-width ideographic
			/// space U+3000.
			/// </summary>
			public static readonly string Space = @"[\s\u3000]*";
			public static readonly string Password = "[a-zA-Z0-9!#\\$%&\\(\\)=~\\|\\{\\}\\+<>]+";
			public static readonly string MailAddress = @"^[a-zA-Z0-9.!#$%&'*+/=?^_`{|}~-]+@[a-zA-Z0-9-]+(?:\.[a-zA-Z0-9-]+)*$";

			// マッチエバリュエータ
			public static string WildCardMatchEvaluator(Match m)
			{
				string str = m.Value;
				if (str.Equals("?")) return ".";
				if (str.Equals("*")) return @".*";
				// Any other matched text is escaped so regex metacharacters are taken literally;
				// for example, "." becomes "\.".
				return System.Text.RegularExpressions.Regex.Escape(str);
			}
		}

		// 出力データの種類 (OutputDataItem.Type)
		public const int TYPE_DAILY = 0;
		public const int TYPE_MONTHLY = 1;

		// 戻り値
		public enum Return
		{
			normal = 0,             // 正常終了
			error = 1,              // その他のエラー
			not_find_dir = 2,       // ディレクトリが見つからない
			not_find_file = 3,      // ファイルが見つからない
			cant_access_file = 4,   // ファイルにアクセスできない
			not_supported_file = 5, // サポートしていないファイルフォーマット
			end_of_stream = 6,      // ストリーム終端
			path_too_long = 7,      // ファイルパスが長すぎる
			cryptographic = 8,      // 暗号化エラー
		};

		// データベース更新モード
		public enum DbMnp
		{
			insert = 0,
			update = 1,
			delete = 2,
		}

		public static string GetDbMnpString(DbMnp db_mnp)
		{
			// An enum value outside the three cases yields an empty string.
			string str = "";
			switch (db_mnp)
			{
				case DbMnp.insert: str = "登録"; break;
				case DbMnp.update: str = "更新"; break;
				case DbMnp.delete: str = "削除"; break;
			}
			return str;
		}

		// キャプション
		static public string MboxCaption
		{
			get { return @"メール de レポート"; }
		}
		static public string AppCaption
		{
			get { return @"メール de レポート 株式会社サンプルシステム ver 1.14"; }
		}
	}
}
