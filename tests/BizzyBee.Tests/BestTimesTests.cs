/*
 * Checks BestTimes through its public calls: the first argument picks the one- or two-player
 * table, the second the stage row, and each row keeps the five fastest times in ticks, with 0
 * marking an empty slot. RecordTime reports whether a time made the row, and IsBestTime compares a
 * candidate with what that row holds.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace BizzyBee.Tests
{
    public class BestTimesTests
    {
        [Fact]
        public void RecordTimeKeepsTheFiveFastestInOrderPerStageAndPlayerCount()
        {
            var times = new BestTimes();
            var kept = new List<bool>();
            // Eight times go into a five-slot row: 70, 30, 50, 30 and 90 fill it as 30, 30, 50,
            // 70, 90; then 10 and 60 push out 90 and 70; 80 is slower than the slowest kept (60),
            // so it is refused and gives the only false.
            foreach (long ticks in new long[] { 70, 30, 50, 30, 90, 10, 60, 80 })
                kept.Add(times.RecordTime(1, 4, TimeSpan.FromTicks(ticks)));
            times.RecordTime(2, 4, TimeSpan.FromTicks(40));
            times.RecordTime(2, 4, TimeSpan.FromTicks(20));

            Assert.Equal(new long[] { 10, 30, 30, 50, 60 }, times.BestTimeArrayOnePlayer[4]);
            Assert.Equal(new[] { true, true, true, true, true, true, true, false }, kept);
            // Two-player times fill from the front in sorted order, so 40 then 20 is stored as 20,
            // 40, and the unused slots stay 0.
            Assert.Equal(new long[] { 20, 40, 0, 0, 0 }, times.BestTimeArrayTwoPlayer[4]);
            // The stages either side of stage 4 stay all zero, so a time touches only its own row.
            Assert.Equal(new long[5], times.BestTimeArrayOnePlayer[3]);
            Assert.Equal(new long[5], times.BestTimeArrayOnePlayer[5]);
        }

        [Theory]
        [InlineData(0, 50, true)]
        [InlineData(40, 30, true)]
        [InlineData(40, 40, false)]
        [InlineData(40, 50, false)]
        public void IsBestTimeOnlyWhenNothingIsRecordedOrStrictlyFaster(long recorded, long candidate, bool best)
        {
            var times = new BestTimes();
            // A slower time is recorded first, so the value under test is the fastest of two
            // entries and not the only one.
            if (recorded != 0)
            {
                times.RecordTime(1, 2, TimeSpan.FromTicks(recorded + 100));
                times.RecordTime(1, 2, TimeSpan.FromTicks(recorded));
            }

            // An empty row (recorded 0) accepts any time, and a tie does not count: 40 against 40
            // is not best, while 30 against 40 is.
            Assert.Equal(best, times.IsBestTime(1, 2, TimeSpan.FromTicks(candidate)));
            // The other player count and the other stage hold nothing, so any candidate is best
            // there.
            Assert.True(times.IsBestTime(2, 2, TimeSpan.FromTicks(candidate)));
            Assert.True(times.IsBestTime(1, 3, TimeSpan.FromTicks(candidate)));
        }
    }
}
