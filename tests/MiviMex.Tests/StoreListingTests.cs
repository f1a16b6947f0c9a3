/*
 * Checks how NORRALINApplication turns store listing JSON into a GUI status, days left, progress
 * icon and tooltips. App builds an application from a JSON string, and Iso writes times in the
 * listing's format. The tests cover free, trial, expired, licensed, soon-ending and cleaned apps.
 * TestApp, as the assertions show, is named PlotMan and holds an open-ended licence.
 */
using System;
using Brimeto.AuthAPI;
using Brimeto.AuthAPI.View;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviMex.Tests
{
    public class StoreListingTests
    {
        private static NORRALINApplication App(string json)
        {
            var app = new NORRALINApplication("00000000-0000-0000-0000-0000000000aa");
            app.UpdateFromJson(JObject.Parse(json));
            return app;
        }

        /// <summary>
        /// Converts to UTC, then writes the offset as a fixed +0000, matching the listing's dates.
        /// </summary>
        private static string Iso(DateTime time) => time.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss+0000");

        [Fact]
        public void ListingJsonGivesEachAppItsStatusIconAndTooltip()
        {
            var free = App(@"{ ""name"": ""Free"", ""uuid"": ""1"", ""pricing"": { ""scheme"": ""free"" }, ""may_use"": true }");
            Assert.Equal(ApplicationGUIStatus.FreeApp, free.GUIStatus);

            var trial = App(@"{ ""name"": ""Tried"", ""uuid"": ""2"", ""may_use"": true,
                ""trial"": { ""active"": true, ""available"": false, ""expiry"": """ + Iso(DateTime.Now.AddDays(7.5)) + @""" } }");
            Assert.Equal(ApplicationGUIStatus.Trial, trial.GUIStatus);
            Assert.Equal(7, trial.DaysLeft);
            Assert.Equal(LicenseProgressStatus.UseNumber, trial.Progress);
            // A trial shows its day count as a numbered icon, so 7 days gives Number7Circle.
            Assert.Equal(PackIconKind.Number7Circle, trial.GUIStatusIcon);
            Assert.Equal(string.Format(Texts.LicenseStateTrialToolTip, 7), trial.LicenseStateTrialToolTip);

            var expired = App(@"{ ""name"": ""Expired"", ""uuid"": ""3"", ""may_use"": false,
                ""subscriptions"": { ""subscriptions"": [ { ""first"": ""2018-01-01T00:00:00+0000"", ""last"": ""2019-01-01T00:00:00+0000"" } ] } }");
            Assert.Equal(ApplicationGUIStatus.Unlicensed, expired.GUIStatus);
            Assert.Equal(-1, expired.DaysLeft);
            Assert.Equal(PackIconKind.Warning, expired.GUIStatusIcon);
            Assert.Equal(Texts.LicenseStateTrialToolTipExpired, expired.LicenseStateTrialToolTip);
            // The expired app's licensed tooltip is built with the unknown-time text.
            Assert.Equal(string.Format(Texts.LicenseStateLicensedToolTip, Texts.LicenseStateLicensedToolTipUnknownTime), expired.LicenseStateLicensedToolTip);

            var openEnded = new TestApp();
            Assert.Equal("PlotMan", openEnded.Name);
            Assert.Equal(ApplicationGUIStatus.Licensed, openEnded.GUIStatus);
            // The open-ended licence is expected to report 999 days, drawn as an infinity icon.
            Assert.Equal(999, openEnded.DaysLeft);
            Assert.Equal(LicenseProgressStatus.Slice, openEnded.Progress);
            Assert.Equal(PackIconKind.InfinityCircle, openEnded.GUIStatusIcon);
            Assert.Equal(string.Format(Texts.LicenseStateLicensedToolTip, Texts.LicenseStateLicensedToolTipOpenEnd), openEnded.LicenseStateLicensedToolTip);

            // AppNeedsUpdate takes precedence over the Licensed status.
            openEnded.AppNeedsUpdate = true;
            Assert.Equal(ApplicationGUIStatus.AppNeedsUpdate, openEnded.GUIStatus);
        }

        [Fact]
        public void SubscriptionEndPicksTheLatestAndItsSliceOrGetInTouch()
        {
            // Half a day more than 100 days, so DaysLeft still truncates to 100 while the test
            // runs.
            DateTime end = DateTime.Now.AddDays(100.5);
            // Of the two subscriptions, 20 and 100.5 days away, the later end is the one used.
            var licensed = App(@"{ ""name"": ""Licensed"", ""uuid"": ""4"", ""may_use"": true, ""subscriptions"": { ""subscriptions"": [
                { ""last"": """ + Iso(DateTime.Now.AddDays(20)) + @""" }, { ""last"": """ + Iso(end) + @""" } ] } }");
            // For the slice formula below, -8 * 100 / 180 = -4.44 rounds to -4, and 8 - 4 = 4
            // gives CircleSlice4.
            Assert.Equal(100, licensed.DaysLeft);
            Assert.Equal(ApplicationGUIStatus.Licensed, licensed.GUIStatus);
            // 8 + round(-8 * 100 / 180) slices
            Assert.Equal(PackIconKind.CircleSlice4, licensed.GUIStatusIcon);
            // The tooltip shows the local end date as yyyy-MM-dd.
            Assert.Equal(string.Format(Texts.LicenseStateLicensedToolTip, string.Format(Texts.LicenseStateLicensedToolTipConcreteDate, end.ToString("yyyy-MM-dd"))),
                licensed.LicenseStateLicensedToolTip);

            var ending = App(@"{ ""name"": ""Ending"", ""uuid"": ""5"", ""may_use"": true, ""subscriptions"": { ""subscriptions"": [
                { ""last"": """ + Iso(DateTime.Now.AddDays(2.5)) + @""" } ] } }");
            // At 2 days left the status switches to GetInTouch, with a warning icon.
            Assert.Equal(ApplicationGUIStatus.GetInTouch, ending.GUIStatus);
            Assert.Equal(PackIconKind.Warning, ending.GUIStatusIcon);
        }

        [Fact]
        public void CleanKeepsOnlyNameAndUuid()
        {
            var app = new TestApp();
            // Clean drops the licence state, giving not licensed, -1 days and Unlicensed, while
            // the name stays.
            app.Clean();
            Assert.Equal("PlotMan", app.Name);
            Assert.False(app.IsLicensed);
            Assert.Equal(-1, app.DaysLeft);
            Assert.Equal(ApplicationGUIStatus.Unlicensed, app.GUIStatus);
        }
    }
}
