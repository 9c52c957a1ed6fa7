using System;
using System.Linq;
using Utils;
using Xunit;
using Contacts = global::Models.UserContacts;

namespace VelreRex.Tests
{
    public class ContactRulesTests : AppTest
    {
        /// <summary>
        /// Single() expects each case number to have exactly one stored row.
        /// </summary>
        static Contacts Row(string number) => Contacts.GetUserContactsByNumber(number).Single();

        [Fact]
        public void CheckInviteRefusesWithinADayFromDaySixteenToTenYearsAfterThreeInvitationsAndAtTenSent()
        {
            StartDroid();
            // Each case gives the days since the last invite, the invitation count, and the code
            // CheckInvite must return. 0.95 against 1.05 days tests the one-day rule, 15.9 against
            // 16.1 tests day sixteen, and 3649 against 3651 tests ten years. At 0.5 days with
            // three invitations the one-day refusal (0) wins over the three-invitation code (-1).
            var cases = new (double daysAgo, int invitations, int expected)[]
            {
                (7e5, 0, 1), (0.95, 1, 0), (1.05, 1, 1), (15.9, 2, 1), (16.1, 1, 0), (3649, 1, 0), (3651, 1, 1), (2, 3, -1), (0.5, 3, 0),
            };
            for (int i = 0; i < cases.Length; i++) ContactsTests.Seed("Case " + i, "4477009003" + i, "Invite", cases[i].daysAgo, cases[i].invitations);
            Assert.Equal(cases.Select(c => c.expected), cases.Select((c, i) => Recruitment.CheckInvite("4477009003" + i)));

            // With ten Pending rows, only the cases that were allowed change, to -2. The other
            // refusal codes are returned ahead of the ten-sent limit.
            for (int i = 0; i < 10; i++) ContactsTests.Seed("Sent " + i, "4477009004" + i, "Pending", 1, 1);
            Assert.Equal(cases.Select(c => c.expected == 1 ? -2 : c.expected), cases.Select((c, i) => Recruitment.CheckInvite("4477009003" + i)));
        }

        [Fact]
        public void MarkInviteStampsEveryRowOfTheNumberAndAutoIgnoreAgesPendingRowsAtEightAndSixteenDays()
        {
            StartDroid();
            ContactsTests.Seed("Two Rows", "447700900500", "Invite", 30, 1);
            ContactsTests.Seed("Two Rows Work", "447700900500", "Invite", 30, 1);
            Assert.Equal(1, Recruitment.MarkInvite("447700900500"));
            Assert.All(Contacts.GetUserContactsByNumber("447700900500"), c => Assert.True(c.Status == "Pending" && c.InvitationCount == 2 && c.CanDelete == 1 && (DateTime.Now - c.InviteDateTime).TotalMinutes < 1));

            // These ages fall on either side of eight and sixteen days. A null IngoreType prints
            // as nothing, hence the trailing space in "Pending 0 ".
            var ages = new[] { 7.9, 8.1, 15.9, 16.1 };
            for (int i = 0; i < ages.Length; i++) ContactsTests.Seed("Age " + i, "4477009006" + i, "Pending", ages[i], 1);
            ContactsTests.Seed("Not sent", "447700900700", "Invite", 20);
            Assert.Equal(1, Recruitment.AutoIgnore());
            Assert.Equal(new[] { "Pending 0 ", "Pending 1 ", "Pending 1 ", "Ignore 0 E" }, ages.Select((a, i) => Row("4477009006" + i)).Select(c => $"{c.Status} {c.CanResend} {c.IngoreType}"));
            Assert.Equal(0, Row("4477009006" + 3).CanDelete);
            Assert.Equal(("Invite", 0), (Row("447700900700").Status, Row("447700900700").CanResend));
            // The two rows stamped a moment ago are too young to be offered for resend.
            Assert.Equal(2, Contacts.GetUserContactsByNumber("447700900500").Count(c => c.Status == "Pending" && c.CanResend == 0));
        }

        [Fact]
        public void MakeValidNumberDropsSignsAndTrunkPrefixesAndAddsTheSyncCountryCodeToShortNumbers()
        {
            StartDroid();
            // The user row is read only after the push registration has stored its token and the
            // app has settled, so the row changed below is the current one.
            Pump(() => !string.IsNullOrEmpty(global::Models.UserInfo.GetUserInfo().DeviceToken));
            Settle();
            var user = global::Models.UserInfo.GetUserInfo();
            // Each case gives the sync country, the raw number and the expected result. For
            // example, "0044 7700 900123" drops the 00 prefix and "07700 900123" drops the trunk
            // 0, and both give 447700900123. A foreign 0033 number keeps its own code. The single
            // digit "4" is left as it is.
            var cases = new (string country, string number, string expected)[]
            {
                ("44", "07700 900123", "447700900123"), ("44", "+44 (7700) 900-123", "447700900123"), ("44", "0044 7700 900123", "447700900123"),
                ("44", "7700900123", "447700900123"), ("44", "0033 612 345 678", "33612345678"), ("44", "4", "4"),
                ("1", "(555) 123-4567", "15551234567"), ("358", "040 123 4567", "358401234567"), (null, "07700 900123", "7700900123"),
            };
            foreach (var (country, number, expected) in cases)
            {
                // The stored country code is what is compared, so each case saves it before
                // calling.
                user.SyncCountryCode = country;
                user.Save();
                // The input is paired with the result so that a failure names the number.
                Assert.Equal((number, expected), (number, Recruitment.MakeValidNumber(number)["number"]));
            }
        }
    }
}
