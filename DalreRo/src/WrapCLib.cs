/*
 * Wraps three native objects, each held by a raw pointer, in disposable classes. Disposing any of
 * them calls that object's native delete function and then clears the pointer, so a repeated
 * Dispose finds null and does nothing. The trial wrapper also reads a stored year, month and day
 * from its native object. It treats the trial as running until 30 days after that day, and can
 * either answer yes or no or return the end date.
 */
using System;
using System.Runtime.InteropServices;

namespace DalreRo
{
    #region CEntropy

    public partial class WrapCEntropy:IDisposable
    {
        /// <summary>
        /// Native object freed through Entropy_delete when this wrapper is disposed; null
        /// afterwards.
        /// </summary>
        private unsafe Entropy* m_entropy;

        #region Dispose instruction section

        private unsafe void Dispose_In_Code()
        {
            // The delete function's return value is kept only in a local and never used. The null
            // check stops a disposed or never-set pointer from reaching the delete call.
            void* entropy = 
                ( m_entropy != null)
                    ? Entropy.Entropy_delete(m_entropy)
                        : null;

            // Clearing the field makes any later Dispose call skip the delete.
            m_entropy = null;
        }

        private unsafe void Dispose_In_Execute()
        {
            void* entropy = 
                ( m_entropy != null)
                    ? Entropy.Entropy_delete(m_entropy)
                        : null;

            m_entropy = null;
        }

        #endregion

        #region private dispose IDisposable Members

        /// <summary>
        /// Both branches run the same release steps, so the native object is deleted whether this
        /// is reached from Dispose() or called with false.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool isDisposing)
        {
            if (isDisposing)
            {
                Dispose_In_Code();
            }
            else
            {
                Dispose_In_Execute();
            }
        }

        #endregion    

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }


    #endregion

    #region CTrailCheck

    public class WrapCTrailCheck : IDisposable
    {
        /// <summary>
        /// Trial length in days, added to the stored start date by both CheckTrial and
        /// GetTrialDate.
        /// </summary>
        private const int m_const_trial_day = 30;
        private unsafe TrialCheck* m_trial_check;

        #region Dispose instruction section

        private unsafe void Dispose_In_Code()
        {
            void* temp = (m_trial_check != null)
                ? TrialCheck.TrialCheck_delete(m_trial_check)
                    : null;
            m_trial_check = null;
        }

        private unsafe void Dispose_In_Execute()
        {
            void* temp = (m_trial_check != null)
                ? TrialCheck.TrialCheck_delete(m_trial_check)
                    : null;
            m_trial_check = null;
        }

        #endregion

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool CheckTrial()
        {
            // If the native id check fails, the result is false before any date is read.
            if (!TrialCheck.TrialCheck_check_id(m_trial_check)) return false;
            bool checked_value = false;

            try
            {
                // The DateTime constructor throws if the native year, month and day do not form a
                // valid date, for example month 13. The catch below turns that into false.
                DateTime status_date = new DateTime(
                    TrialCheck.TrialCheck_year(m_trial_check),
                    TrialCheck.TrialCheck_month(m_trial_check),
                    TrialCheck.TrialCheck_day(m_trial_check));

                DateTime now = DateTime.Now;
                DateTime end_date = status_date.AddDays(m_const_trial_day);

                // CompareTo includes the time of day, while end_date is at midnight. So the check
                // fails from the first moment after the start of the 30th day after the stored
                // date. For example, stored day 1 of a 31-day month gives an end at the midnight
                // that starts day 31.
                int cmp_result = now.CompareTo(end_date);
                if (cmp_result > 0) return false;

                checked_value = true;
              
            }
            catch (Exception e)
            {
                checked_value = false;
            }

            return checked_value;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool GetTrialDate(ref DateTime date_time)
        {
            if (!TrialCheck.TrialCheck_check_id(m_trial_check)) return false;

            bool temp_value = true;

            try
            {
                DateTime value = new DateTime(
                    TrialCheck.TrialCheck_year(m_trial_check),
                    TrialCheck.TrialCheck_month(m_trial_check),
                    TrialCheck.TrialCheck_day(m_trial_check));
                // Gives the end date, the stored date plus 30 days at midnight, not the stored
                // start date. On either false return, date_time keeps its incoming value.
                date_time = value.AddDays(m_const_trial_day);

                temp_value = true;
            }
            catch (Exception e)
            {
                temp_value = false;
            }

            return temp_value;
        }

        #region private dispose IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool isDisposing)
        {
            if (isDisposing)
            {
                Dispose_In_Code();
            }
            else
            {
                Dispose_In_Execute();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Deletes the native object and tells the garbage collector not to run a finalizer for
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }


    #endregion

    #region CUser

    public partial class WrapCUserIdAndNumber: IDisposable
    {
        /// <summary>
        /// Native object freed through UserIdAndNumber_delete when this wrapper is disposed; null
        /// afterwards.
        /// </summary>
        private unsafe UserIdAndNumber* m_userid_and_number;

        #region Dispose instruction section

        private unsafe void Dispose_In_Code()
        {
            void* user_id_and_number = 
                ( m_userid_and_number != null)
                    ? UserIdAndNumber.UserIdAndNumber_delete(m_userid_and_number)
                        : null;

            m_userid_and_number = null;
        }

        private unsafe void Dispose_In_Execute()
        {
            // Same guarded delete as the disposing path, so both Dispose(true) and Dispose(false)
            // release the object once.
            void* user_id_and_number = (m_userid_and_number != null)
                ? UserIdAndNumber.UserIdAndNumber_delete(m_userid_and_number)
                    : null;

            m_userid_and_number = null;
        }

        #endregion

        #region private dispose IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool isDisposing)
        {
            if (isDisposing)
            {
                Dispose_In_Code();
            }
            else
            {
                Dispose_In_Execute();
            }
        }

        #endregion    

		#region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
		
		#endregion
    }
    
    #endregion
}
