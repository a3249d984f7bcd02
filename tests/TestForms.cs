/*
 * Reflection helpers that let UI tests reach private fields and event handlers of forms. They also
 * answer modal dialogs that would otherwise block the test thread. Modal checks every 50 ms from a
 * Windows Forms timer while act runs. It can therefore only answer while act is pumping messages,
 * as a modal ShowDialog does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CyriNiaReport.Tests
{
    // テスト用: 画面の private メンバーをリフレクションで扱い、モーダル画面に答える
    static class TestForms
    {
        public static T Field<T>(object obj, string name)
        {
            // Only private and other non-public instance fields declared on the object's type are
            // searched.
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        // args が無ければ (sender, EventArgs) のハンドラーとして呼ぶ
        public static object Call(object obj, string method, object[] args = null)
        {
            // Passing (null, EventArgs.Empty) lets a Click-style handler run as if the control had
            // raised it.
            return obj.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj, args ?? new object[] { null, EventArgs.Empty });
        }

        // act の間に開くモーダル画面のうち、MessageBox は本文を記録して answer の結果で閉じ、
        // ほかの画面 (設定画面) は dialog に渡す。記録した本文を返す。
        public static List<string> Modal(Action act, DialogResult answer, Action<Form> dialog = null)
        {
            List<string> texts = new List<string>();
            bool busy = false;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The most recently opened modal form is taken as the one currently blocking
                    // act.
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
                    // A form that has a msgbox_text field is treated as the message box.
                    FieldInfo text = f == null ? null : f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        texts.Add((string)text.GetValue(f));
                        // Setting DialogResult on a modal form closes it and returns answer to the
                        // caller.
                        f.DialogResult = answer;
                    }
                    else if (f != null && !busy)
                    {
                        // Mono の Timer は Tick 中に再び Tick しないので、画面の操作はメッセージループから行う
                        busy = true;
                        // busy stops a second callback from being queued while the dialog action
                        // is still running; with no dialog given, the form is cancelled.
                        f.BeginInvoke((Action)(() => { (dialog ?? (x => x.DialogResult = DialogResult.Cancel))(f); busy = false; }));
                    }
                };
                timer.Start();
                act();
            }
            return texts;
        }
    }
}
