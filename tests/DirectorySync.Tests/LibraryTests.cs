/*
 * Calls static helpers of the directory client library directly, with no process or server: the
 * items-per-request setting, XML user loading and its error messages, hex and byte conversions,
 * padding, culture-based dates, password generation and the time-window counter. DirectoryClient
 * keeps ItemsPerRequest and ErrorMsg as static state, so each assertion reads the value left by
 * the call just before it.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlTypes;
using System.Globalization;
using DirectoryClientLib;
using Xunit;

namespace DirectorySync.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void SetItemsPerRequestCapsAt50AndKeepsTheValueOnBadInput()
        {
            // 80 is above the cap, so the expected value is 50, not 80.
            DirectoryClient.SetItemsPerRequest("80");
            Assert.Equal(50, DirectoryClient.ItemsPerRequest);
            DirectoryClient.SetItemsPerRequest("10");
            // An empty or non-numeric value is expected to leave the earlier 10 in place rather
            // than reset it.
            DirectoryClient.SetItemsPerRequest("");
            DirectoryClient.SetItemsPerRequest("ten");
            Assert.Equal(10, DirectoryClient.ItemsPerRequest);
        }

        [Fact]
        public void GetXmlUsersWithoutAPathFails()
        {
            Assert.Null(DirectoryClient.GetXmlUsers(new StringDictionary { { Util.XmlPathToken, "" } }));
            Assert.StartsWith("-xmluserpath was not specified.", DirectoryClient.ErrorMsg);
        }

        [Fact]
        public void GetXmlUsersRejectsRowsThatLackAColumn()
        {
            // The row has every column but mobile, and the error is expected to name that column
            // in quotes.
            string file = ProgramRun.WriteFile("nomobile.xml",
                "<users><user><sAMAccountName>a</sAMAccountName><givenName>A</givenName><mail>a@example.com</mail><sn>B</sn></user></users>");

            Assert.Null(DirectoryClient.GetXmlUsers(new StringDictionary { { Util.XmlPathToken, file } }));
            Assert.StartsWith("Directory Sync -- Could not read XML file", DirectoryClient.ErrorMsg);
            Assert.Contains("'mobile'", DirectoryClient.ErrorMsg);
        }

        [Fact]
        public void HexAndByteConversions()
        {
            // The odd trailing "c" is dropped and "FF" reads the same as "ff", while ByteToHex
            // writes lowercase back.
            Assert.Equal(new byte[] { 0x0a, 0xff }, Util.HexToByte("0aFFc"));
            Assert.Equal("0aff", Util.ByteToHex(new byte[] { 0x0a, 0xff }));
            // 255 becomes FF, padded with zeros to 16 uppercase digits.
            Assert.Equal("00000000000000FF", Util.DecToHex("255"));
            Assert.Equal(new byte[] { 3, 2, 1 }, Util.Reverse(new byte[] { 1, 2, 3 }));
            Assert.Equal("Hi", Util.ByteToChar(new byte[] { 72, 105 }));
        }

        [Fact]
        public void CreateZeroPaddedStringPadsOnlyShortValues()
        {
            Assert.Equal("00042", Util.CreateZeroPaddedString("42", 5));
            // A value longer than the width comes back whole, not cut to 5.
            Assert.Equal("123456", Util.CreateZeroPaddedString("123456", 5));
        }

        [Fact]
        public void DatesAndTimesFollowTheGivenCultureOrFormat()
        {
            var german = new CultureInfo("de-DE");
            var time = new SqlDateTime(new DateTime(2020, 1, 2, 15, 4, 0));

            Assert.Equal("02.01.2020", Util.FormatDate(german, time, null));
            Assert.Equal("15:04", Util.FormatTime(german, time, null));
            Assert.Equal("02.01.2020 15:04", Util.FormatDateTime(german, time, null));
            // A given format string wins over the culture's pattern.
            Assert.Equal("2020-01-02", Util.FormatDateTime(german, time, "yyyy-MM-dd"));
            // A null SqlDateTime is expected to format as an empty string, with or without a
            // format.
            Assert.Equal("", Util.FormatTime(german, SqlDateTime.Null, null));
            Assert.Equal("", Util.FormatDateTime(german, SqlDateTime.Null, "yyyy-MM-dd"));
        }

        [Fact]
        public void GenerateStrongPasswordUsesOnlyTheAllowedCharacters()
        {
            string password = Util.GenerateStrongPassword(64);

            Assert.Equal(64, password.Length);
            // The allowed set leaves out lowercase l and uppercase I.
            Assert.All(password, c => Assert.Contains(c, "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*(){}[]|\\~`<>?"));
        }

        [Fact]
        public void GetCurrentTimeCounterCountsWindowsSinceT0()
        {
            long windows = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30;

            // 300 seconds is 10 windows of 30, so the counter should be the test's own count less
            // 10, or less 9 if a window boundary passes between the two clock reads.
            Assert.InRange(Util.GetCurrentTimeCounter(300, 30), windows - 10, windows - 9);
        }
    }
}
