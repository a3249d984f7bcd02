-- メール de レポート のデータベース (CyriNiaReport) のテーブル。
-- プログラムは SELECT * を列の位置で読み、列名なしで INSERT するので、列の順序を変えないこと。
CREATE TABLE IF NOT EXISTS members (mem_num integer, mem_name text, pass text, address text, groupid integer, memo text);
CREATE TABLE IF NOT EXISTS groups (group_id integer, group_name text);
CREATE TABLE IF NOT EXISTS rcv_mails (rcv_mail_id serial, subject text, body text, address text, rcv_date timestamptz);
CREATE TABLE IF NOT EXISTS dly_reports (dly_id serial, mem_id integer, dly_date date, rcv_mail_id integer);
CREATE TABLE IF NOT EXISTS dly_report_details (dly_id integer, subject text, memo text,
    t0 smallint, t1 smallint, t2 smallint, t3 smallint, t4 smallint, t5 smallint, t6 smallint, t7 smallint);
CREATE TABLE IF NOT EXISTS display_setting (company_name text,
    work1 text, work2 text, work3 text, work4 text, work5 text, work6 text, work7 text, work8 text,
    work1_short text, work2_short text, work3_short text, work4_short text,
    work5_short text, work6_short text, work7_short text, work8_short text, image_type text);
CREATE TABLE IF NOT EXISTS holidays (holiday_date date, name text);
CREATE TABLE IF NOT EXISTS errors (err_date timestamp, err_id integer, message varchar, mail_id integer, mem_id integer);
