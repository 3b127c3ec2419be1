using System;
using System.Linq;
using Xunit;
using zaltanix.chests;
using zaltanix.coreserver.calls;

namespace Zaltanix.Tests
{
    public class ChestSystemTests : HostTest
    {
        private readonly ChestSystem _chests;
        private int _error;
        private int _prizes;

        public ChestSystemTests()
        {
            _chests = Resolve<ChestSystem>();
        }

        private void OnError(int code)
        {
            // Keeps the latest code. Successful calls leave it unchanged, so each check of it
            // directly follows a call expected to fail.
            _error = code;
        }

        private void OnPrizes(zaltanix.coreserver.calls.gachas.GachaPrizesModel[] prizes)
        {
            // Records only the first prize's value, which is 700 for the Prizes reply.
            _prizes = prizes[0].value;
        }

        private string LastRequest(string name)
        {
            // Enumerable.Last gives the newest body sent under this call name and throws
            // InvalidOperationException if none was sent.
            return _host.server.received.Last(request => request.Key == name).Value;
        }

        [Fact]
        public void StartOpenFindsFreeAndPlayerChestsAndRejectsUnknownOrOpening()
        {
            _host.server.Reply("CallStartOpen", "{}");
            bool started = false;

            // An unknown chest id fails with the invalid-instance code, and chest_a, already
            // opening, fails with the invalid-state code.
            _chests.StartOpen("missing", () => started = true, OnError);
            Assert.Equal(ErrorCodes.ChestsInvalidInstanceId, _error);
            _chests.StartOpen("chest_a", () => started = true, OnError);
            Assert.Equal(ErrorCodes.ChestsInvalidState, _error);

            _chests.StartOpen("free_1", () => started = true, OnError);
            Assert.True(started);
            // The request body must carry the free chest's id in an "Id" field.
            Assert.Contains("\"Id\":\"free_1\"", LastRequest("CallStartOpen"));
            started = false;
            _chests.StartOpen("chest_b", () => started = true, OnError);
            Assert.True(started);
        }

        [Fact]
        public void OpenInstantlyNeedsPremiumForTheTimeLeftThenRemovesTheChest()
        {
            _host.server.Reply("CallOpenInstantly", Prizes);
            // One gem short of the 288 that chest_b's eight hours cost in the last test.
            _player.user.resources["gems"] = 287;

            _chests.OpenInstantly("chest_b", "1", OnPrizes, OnError);
            Assert.Equal(ErrorCodes.ChestsNotEnoughResources, _error);
            // The check for enough premium happens before anything is sent, because the server
            // recorded no request at all.
            Assert.Empty(_host.server.received);

            _player.user.resources["gems"] = 288;
            _chests.OpenInstantly("chest_b", "1", OnPrizes, OnError);
            Assert.Equal(700, _prizes);
            Assert.False(_player.chests.ContainsKey("1"));
            Assert.Null(_player.chestWarehouse.Find("chest_b"));
        }

        [Fact]
        public void FinishOpenOnlyAfterTheOpenTimeHalvedByTheBooster()
        {
            _host.server.Reply("CallFinishOpen", Prizes);
            var chest = _player.chests["0"];
            // Without a booster, 2000 seconds of opening is not enough for chest_a.
            chest.startOpenTime = DateTime.UtcNow.AddSeconds(-2000);

            _chests.FinishOpen("chest_a", "0", OnPrizes, OnError);
            Assert.Equal(ErrorCodes.ChestsInvalidTime, _error);

            // A booster ending 600 seconds after _now is active, and the same chest can then be
            // finished.
            _player.user.finishBoosterTime.Value = _now + 600;
            _chests.FinishOpen("chest_a", "0", OnPrizes, OnError);
            Assert.Equal(700, _prizes);
            Assert.False(_player.chests.ContainsKey("0"));
            Assert.Null(_player.chestWarehouse.Find("chest_a"));
        }

        [Fact]
        public void FinishOpenFreeRemovesTheChestOnlyAtTheThirdExtraOpen()
        {
            _host.server.Reply("CallFinishOpenFree", Prizes);
            var chest = _player.freeChests["free_1"];

            // free_1 has not been started, so finishing it fails with the invalid-state code.
            _chests.FinishOpenFree("free_1", OnPrizes, OnError);
            Assert.Equal(ErrorCodes.ChestsInvalidState, _error);

            chest.isOpening = true;
            chest.startOpenTime = DateTime.UtcNow.AddHours(-2);
            chest.extraOpen = 1;
            _chests.FinishOpenFree("free_1", OnPrizes, OnError);
            Assert.Equal(700, _prizes);
            // With extraOpen at 1, the free chest pays out but stays in freeChests.
            Assert.True(_player.freeChests.ContainsKey("free_1"));

            // At extraOpen 2, the next finish removes the chest.
            chest.extraOpen = 2;
            _chests.FinishOpenFree("free_1", OnPrizes, OnError);
            Assert.False(_player.freeChests.ContainsKey("free_1"));
        }

        [Fact]
        public void FinishOpenInstantlyOnlyWhileOpeningWithEnoughPremium()
        {
            _host.server.Reply("CallFinishOpenInstantly", Prizes);
            var chest = _player.chests["0"];

            // The fixture's chest_a, before startOpenTime is moved back, fails with the
            // invalid-time code.
            _chests.FinishOpenInstantly("chest_a", "0", OnPrizes, OnError);
            Assert.Equal(ErrorCodes.ChestsInvalidTime, _error);

            chest.startOpenTime = DateTime.UtcNow.AddSeconds(-600);
            _player.user.resources["gems"] = 10;
            _chests.FinishOpenInstantly("chest_a", "0", OnPrizes, OnError);
            // Ten gems are too few for the time left after 600 seconds, and 30 gems are enough.
            Assert.Equal(ErrorCodes.ChestsNotEnoughResources, _error);

            _player.user.resources["gems"] = 30;
            _chests.FinishOpenInstantly("chest_a", "0", OnPrizes, OnError);
            Assert.Equal(700, _prizes);
            Assert.False(_player.chests.ContainsKey("0"));
        }

        [Fact]
        public void ReduceTimeAndAddBoosterSendTheServerTimestampAndReportServerErrors()
        {
            _host.server.Reply("CallReduceTime", "{}");
            bool done = false;
            int now = _now;

            _chests.ReduceTime("chest_b", () => done = true, OnError);
            Assert.Equal(ErrorCodes.ChestsInvalidState, _error);
            _chests.ReduceTime("chest_a", () => done = true, OnError);
            Assert.True(done);
            // Takes the text after "Time": and strips the closing brace, so Time must be the last
            // field of the body. The range allows up to 5 seconds between reading _now and
            // sending.
            Assert.InRange(int.Parse(LastRequest("CallReduceTime").Split("\"Time\":")[1].TrimEnd('}')), now, now + 5);

            done = false;
            _chests.AddBooster(() => done = true, OnError);
            Assert.False(done);
            Assert.Equal(ErrorCodes.ResultCallError, _error);
            Assert.Contains("\"Time\":", LastRequest("CallAddBooster"));
        }

        [Fact]
        public void OpenTimeLeftAndInstantPriceForOpeningAndClosedChests()
        {
            TimeSpan timeLeft;
            var closed = _player.chestWarehouse.Find("chest_b");

            // Eight hours is 28800 seconds and costs 288 gems, and about 1000 seconds costs 10.
            // Both figures fit one gem per 100 seconds left.
            Assert.Equal(288, _chests.GetOpenInstantlyPriceQuantity(closed, out timeLeft));
            Assert.Equal(TimeSpan.FromHours(8), timeLeft);
            Assert.Equal("gems", _chests.GetOpenInstantlyPriceResource());

            _player.user.finishBoosterTime.Value = _now + 600;
            // With the booster active, chest_b's eight hours left become four.
            Assert.Equal(TimeSpan.FromHours(4), _chests.GetOpenTimeLeft(closed));

            var opening = _player.chestWarehouse.Find("chest_a");
            opening.data.startOpenTime = DateTime.UtcNow.AddSeconds(-800);
            // The booster is still active here. The range absorbs the seconds that pass between
            // setting startOpenTime and this call.
            Assert.InRange(_chests.GetOpenTimeLeft(opening).TotalSeconds, 990, 1000);
            Assert.Equal(10, _chests.GetOpenInstantlyPriceQuantity(opening.data, out timeLeft));
        }
    }
}
