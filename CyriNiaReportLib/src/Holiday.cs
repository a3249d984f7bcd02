/*
 * Decides whether a date is a day off in Japan. IsHoliday first looks for the date in the holidays
 * table through GetVacation, which opens and closes its own connection on each call. If the date
 * is not there, it asks GetHoliday, which computes national holidays from rules keyed on year,
 * month, day, weekday and two equinox formulas, and it also counts Saturdays and Sundays.
 * GetHoliday calls itself for the previous day to find substitute holidays.
 */
using System;

using Npgsql;


namespace CyriNiaReportLib
{
	public class Holiday
	{
		/// <summary>
		/// vacation marks a date found in the holidays table; weekday means no rule matched, even
		/// on a weekend.
		/// </summary>
		public enum DayTypes { weekday, holiday, substitute, national, vacation } ;

		private DayTypes m_type;
		private DayOfWeek m_week;
		private string m_name;

		public Holiday()
		{

		}

		public DayTypes Type
		{
			get { return m_type; }
		}

		public DayOfWeek Week
		{
			get { return m_week; }
		}

		public string Name
		{
			get { return m_name; }
		}
		
		public static bool IsHoliday(PostgresConf db_conf, DateTime date_time)
		{
			Holiday holiday = GetVacation(db_conf, date_time);
			bool is_holiday = false;

			if (holiday != null)
			{
				is_holiday = true;
			}
			else {
				holiday = GetHoliday(date_time);

				// GetHoliday never yields vacation, so this switch only needs the rule types and
				// the weekend test.
				switch (holiday.Type)
				{
					case DayTypes.holiday:
					case DayTypes.substitute:
					case DayTypes.national:
						is_holiday = true;
						break;
					case DayTypes.weekday:
						if (date_time.DayOfWeek == DayOfWeek.Saturday || date_time.DayOfWeek == DayOfWeek.Sunday)
						{
							is_holiday = true;
						}
						break;
				}
			}

			return is_holiday;
		}

		//========================================================================

		private static readonly string c_holiday_table       = "holidays";
		private static readonly int    c_holiday_column_count = 2;

		/// <summary>
		/// Returns null when the date has no row or the table does not have exactly two columns.
		/// Otherwise the first matching row supplies the name, and a null name becomes an empty
		/// string. Errors are raised as MdrException 603 (Npgsql) or 604 (other).
		/// </summary>
		public static Holiday GetVacation(PostgresConf db_conf, DateTime date_time)
		{
			Holiday holiday = null;

			try
			{
				using (MngrDb data_base = new MngrDb(db_conf))
				{
					// クエリ文を作る
					string query;

					query = string.Format("SELECT * FROM {0} WHERE holiday_date = :holiday_date;", c_holiday_table);

					using (NpgsqlCommand cmd = new NpgsqlCommand())
					{
						cmd.CommandText = query;

						NpgsqlParameter np = new NpgsqlParameter("holiday_date", NpgsqlTypes.NpgsqlDbType.Date);
						// Only the date part is sent, so the time of day in date_time does not
						// affect the match.
						np.Value = date_time.Date;
						cmd.Parameters.Add(np);

						using (NpgsqlDataReader res = data_base.ExecuteReader(cmd))
						{
							if (res.FieldCount == c_holiday_column_count)
							{
								if (res.Read())
								{
									string name = res[1] as string;
									
									if (name == null)
									{
										name = "";
									}

									holiday = new Holiday();
									holiday.m_name = name;
									holiday.m_week = date_time.DayOfWeek;
									holiday.m_type = DayTypes.vacation;
								}
							}
							
						}
					}
				}

				return holiday;
			}
			catch (NpgsqlException e)
			{
				throw new MdrException(603, e.Message);
			}
			catch (MdrException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				throw new MdrException(604, e.Message);
			}

		}
        
        //========================================================================

        // 春分の日
        private static int SpringEquinoxDay(int year)
        {
            // 99 is returned for years outside 1948-2099, the range of these formulas, so no
            // March or September day ever matches and no equinox holiday is reported for those
            // years.
            int day;

            if (year <= 1947)
            {
                day = 99;
            }
            else if (year <= 1979)
            {
                // Integer division truncates toward zero, e.g. 1970: 20.8357 - 2.42194 - (-13 / 4
                // = -3) = 21.41, so March 21.
                day = (int)(20.8357 + 0.242194 * (year - 1980) - (year - 1983) / 4);
            }
            else if (year <= 2099)
            {
                // e.g. 2024: 20.8431 + 10.656536 - (44 / 4 = 11) = 20.4996, cast down to 20, so
                // March 20.
                day = (int)(20.8431 + 0.242194 * (year - 1980) - (year - 1980) / 4);
            }
            else
            {
                day = 99;
            }

            return day;
        }

        // 秋分の日
        private static int AutumnalEquinoxDay(int year)
        {
            // Uses the same scheme as SpringEquinoxDay, returning 99 outside 1948-2099; e.g. 2024:
            // 23.2488 + 10.656536 - 11 = 22.915, so September 22.
            int day;

            if (year <= 1947)
            {
                day = 99;
            }
            else if (year <= 1979)
            {
                day = (int)(23.2588 + 0.242194 * (year - 1980) - (year - 1983) / 4);
            }
            else if (year <= 2099)
            {
                day = (int)(23.2488 + 0.242194 * (year - 1980) - (year - 1980) / 4);
            }
            else
            {
                day = 99;
            }

            return day;
        }


		private static readonly DateTime c_national_holiday_date   = new DateTime(1948, 7, 20);
		private static readonly DateTime c_substitute_holiday_date = new DateTime(1973, 4, 12);

		// 国民の祝日
		public static Holiday GetHoliday(DateTime date_time)
		{
			int year = date_time.Year;
			int month = date_time.Month;
			int day = date_time.Day;
			DayOfWeek dayOfWeek = date_time.DayOfWeek;

			// The result starts as a weekday carrying the day of week; only a matching rule below
			// overwrites its type and name.
			Holiday holiday = new Holiday();

			holiday.m_week = dayOfWeek;
			holiday.m_type = DayTypes.weekday;

			// Dates before 1948-07-20 are always returned as plain weekdays.
			if (date_time < c_national_holiday_date)
			{
				return holiday;
			}
			
			switch (month)
			{
				case 1: // 1月
					if (day == 1)
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "元日";
					}
					else if (year >= 2000)
					{
						// (day - 1) / 7 counts the week of the month from 0, so 1 means days 8-14,
						// and with the Monday test this picks the second Monday; e.g. day 10: 9 /
						// 7 = 1.
						if ((((day - 1) / 7) == 1) && (dayOfWeek == DayOfWeek.Monday))
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "成人の日";
						}
					}
					else {
						if (day == 15)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "成人の日";
						}
					}
					break;
				case 2: // 2月
					if (day == 11)
					{
						if (year >= 1967)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "建国記念の日";
						}
					}
					else if ((year == 1989) && (day == 24))
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "昭和天皇の大喪の礼";
					}
					break;
				case 3: // 3月
					if (day == SpringEquinoxDay(year))
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "春分の日";
					}
					break;
				case 4: // 4月
					if (day == 29)
					{
						if (year >= 2007)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "昭和の日";
						}
						else if (year >= 1989)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "みどりの日";
						}
						else {
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "天皇誕生日";
						}
					}
					else if ((year == 1959) && (day == 10))
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "皇太子明仁親王の結婚の儀";
					}
					break;
				case 5: // 5月
					if (day == 3)
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "憲法記念日";
					}
					else if (day == 4)
					{
						if (year >= 2007)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "みどりの日";
						}
						else if((year >= 1986) && (dayOfWeek >= DayOfWeek.Tuesday))
						{
							holiday.m_type = DayTypes.holiday;
							holiday.m_name    = "国民の休日";
						}
					}
					else if (day == 5)
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "こどもの日";
					}
					else if (day == 6)
					{
						if (year >= 2007)
						{
							// Only a Tuesday or Wednesday 6 May is marked; a Monday 6 May is
							// handled by the substitute check after the switch.
							if ((dayOfWeek == DayOfWeek.Tuesday) || (dayOfWeek == DayOfWeek.Wednesday))
							{
								holiday.m_type = DayTypes.substitute;
								holiday.m_name    = "振替休日";
							}
						}
					}
					break;
				case 6: // ６月
					if ((year == 1993) && (day == 9))
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "皇太子徳仁親王の結婚の儀";
					}
					break;
				case 7: // 7月
					if (year >= 2003)
					{
						// Value 2 selects days 15-21, so with the Monday test this is the third
						// Monday.
						if ((((day - 1) / 7) == 2) && (dayOfWeek == DayOfWeek.Monday))
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "海の日";
						}
					}
					else if (year >= 1996)
					{
						if (day == 20)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "海の日";
						}
					}
					break;
				case 9: // 9月
					if (day == AutumnalEquinoxDay(year))
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "秋分の日";
					}
					else if (year >= 2003)
					{
						if ((((day - 1) / 7) == 2) && (dayOfWeek == DayOfWeek.Monday))
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "敬老の日";
						}
						else if((dayOfWeek == DayOfWeek.Tuesday) && (day == (AutumnalEquinoxDay(year) - 1)))
						{
							holiday.m_type = DayTypes.holiday;
							holiday.m_name    = "国民の休日";
						}
					}
					else if(year >= 1966)
					{
						if (day == 15)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "敬老の日";
						}
					}
					break;
				case 10: // 10月
					if (year >= 2000)
					{
						if ((((day - 1) / 7) == 1) && (dayOfWeek == DayOfWeek.Monday))
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "体育の日";
						}
					}
					else if (year >= 1966)
					{
						if (day == 10)
						{
							holiday.m_type = DayTypes.national;
							holiday.m_name    = "体育の日";
						}
					}
					break;
				case 11: // 11月
					if(day == 3)
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "文化の日";
					}
					else if(day == 23)
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "勤労感謝の日";
					}
					else if ((year == 1990) && (day == 12))
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "即位礼正殿の儀";
					}
					break;
				case 12: // 12月
					if ((day == 23) && (year >= 1989))
					{
						holiday.m_type = DayTypes.national;
						holiday.m_name    = "天皇誕生日";
					}
					break;
			}

			// From 1973-04-12, a Monday becomes a substitute holiday when the Sunday before it is
			// a national holiday. The recursive call examines that Sunday, and because this check
			// runs only for Mondays, the recursion stops there. A Monday that already has a
			// national rule keeps it.
			if ((holiday.m_type == DayTypes.weekday)||(holiday.m_type == DayTypes.holiday))
			{
				if (dayOfWeek == DayOfWeek.Monday)
				{
					if (date_time >= c_substitute_holiday_date)
					{
						if (GetHoliday(date_time.AddDays(-1)).m_type == DayTypes.national)
						{
							holiday.m_type = DayTypes.substitute;
							holiday.m_name    = "振替休日";
						}
					}
				}
			}

			return holiday;
		}
	}
}
