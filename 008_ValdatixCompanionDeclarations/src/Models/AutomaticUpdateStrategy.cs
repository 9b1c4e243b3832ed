/*
 * Decides when to look for updates. The release strategy checks at most once a day, and then only
 * on a Tuesday or when a Tuesday has passed since the last check. The preview strategy checks
 * every time.
 */
using System;
using Valdatix.Companion.Declarations.Enums;

namespace Valdatix.Companion.Declarations.Models
{
    public abstract class AutomaticUpdateStrategy
    {
        public abstract bool ShouldCheckToday(DateTime? lastCheck);
        public abstract bool ShouldKeepUpdate(DateTime? lastCheck);
    }

    public class ReleaseAutomaticUpdateStrategy : AutomaticUpdateStrategy
    {
        public override bool ShouldCheckToday(DateTime? lastCheck)
        {
            if (!lastCheck.HasValue)
            {
                // No recorded check counts as due.
                return true;
            }

            if (lastCheck.Value.Date == DateTime.Today)
            {
                return false;
            }

            if (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
            {
                return true;
            }
            // GetLastDateOfDay starts looking from yesterday. On a Thursday with a last check on
            // Monday, the past Tuesday is later, so a check runs; with a last check on Wednesday
            // the result is false.
            if (GetLastDateOfDay(DayOfWeek.Tuesday) > lastCheck.Value)
            {
                return true;
            }

            return false;
        }

        public override bool ShouldKeepUpdate(DateTime? lastCheck)
        {
            return !ShouldCheckToday(lastCheck);
        }



        private static DateTime GetLastDateOfDay(DayOfWeek dayOfWeek)
        {
            DateTime result = DateTime.Now;
            do
            {
                result = result.AddDays(-1);
            } while (result.DayOfWeek != dayOfWeek);

            return result;
        }
    }

    public class PreviewAutomaticUpdateStrategy : AutomaticUpdateStrategy
    {
        public override bool ShouldCheckToday(DateTime? _)
        {
            return true;
        }

        public override bool ShouldKeepUpdate(DateTime? lastCheck)
        {
            // True only when lastCheck equals today at midnight exactly; null or a value carrying
            // a time of day gives false.
            return lastCheck == DateTime.Today;
        }
    }
}
