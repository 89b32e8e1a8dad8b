/*
 * Drives the coin store, the garage and the money store from the start menu and checks what they
 * save. Each test seeds PlayerPrefs with a data1 record or a data2 record and starts the menu.
 * data1 is a dash-separated list of mission flags, coins and a last number, and data2 is the
 * machine id followed by ten bought-items flags. The test then clicks buttons or sends plug-in
 * callbacks through Host.Send. It reads the saved strings, which children of an item button are
 * shown, and the plug-in calls printed to Host.Output. AndroidJavaClass.AnswerPaid makes the
 * billing answer paid for the paid-item cases, where it would otherwise answer unpaid.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StoreTests
    {
        static GameObject Cam { get { return GameObject.Find("/Main Camera"); } }
        static bool Shown(string path) { return GameObject.Find(path) != null; }
        static string Data1 { get { return PlayerPrefs.GetString("data1", ""); } }
        // The ten bought-items flags of the saved record (after the 13-character machine id).
        static string Flags { get { return PlayerPrefs.GetString("data2", "").Substring(13, 10); } }
        static bool Printed(string text) { return Host.Output.Any(l => l.Contains(text)); }

        // Which of an item button's children (1 bought/free, 2 in use or owned, 3 not bought) show.
        static string State(string path)
        {
            // Joins the names of the shown children in order, so "2" means only child 2 shows and
            // an empty string means none does.
            return string.Concat(new[] { "1", "2", "3" }.Where(c => Shown(path + "/" + c)));
        }

        // A bought-items record of this machine with these flags (the id is read from a first start).
        static string Bought(string flags)
        {
            // The first start fills SET_arg.machine_id; the caller then starts again with the
            // returned pref, because Play.Start deletes all prefs before it saves the new ones.
            Play.Start("Menu0");
            return "data2=" + SET_arg.machine_id + flags + "5c";
        }

        static void Menu(params string[] prefs)
        {
            Play.Start("Menu1_START", prefs);
            // wait 0 runs one frame, so the menu has read the saved prefs before the test acts.
            Play.Do("wait 0");
        }

        [Fact]
        public void Garage_shows_each_tank_state_and_saves_the_one_picked()
        {
            // The flags 0000101000 set flags 4 and 6, counting from 0; tank0 shows as in use,
            // tank1 as not bought and tank2 as bought.
            Menu(Bought("0000101000"));
            Play.Do("click /Main Camera B_goto_garage");
            Assert.Equal("2", State("/UI Root/garage/use_tank0"));
            Assert.Equal("3", State("/UI Root/garage/use_tank1"));
            Assert.Equal("1", State("/UI Root/garage/use_tank2"));
            Play.Do("click /Main Camera use_tank2");
            Assert.Equal("2", State("/UI Root/garage/use_tank2"));
            Assert.Equal("1", State("/UI Root/garage/use_tank0"));
            Play.Do("click /Main Camera B_OK");
            // The last flag is where the garage saves the picked tank: picking tank2 turns
            // 0000101000 into 0000101002.
            Assert.Equal("0000101002", Flags);
        }

        [Fact]
        public void Coin_store_shows_coins_and_sells_an_item_for_13_coins()
        {
            Menu("data1=1-0-0-0-1-45-1");
            Play.Do("click /Main Camera B_goto_stone");
            Assert.Equal("x45", Play.Get<UILabel>("/UI Root/stone/user_coin").text);
            Assert.Equal("1", State("/UI Root/stone/buy_garage11"));
            // 45 - 13 = 32 coins; the sixth field of data1 holds the coins, and flag 0 is set on
            // top of the default flags 0000100000.
            Play.Do("click /Main Camera B_coin_buy_cargo11");
            Assert.True(Shown("/UI Root/stone/confirm_page"));
            Assert.Equal("x32", Play.Get<UILabel>("/UI Root/stone/user_coin").text);
            Assert.Equal("2", State("/UI Root/stone/buy_garage11"));
            Assert.Equal("1-0-0-0-1-32-1", Data1);
            Assert.Equal("1000100000", Flags);
        }

        [Fact]
        public void Free_coins_at_zero_then_straight_into_single_player()
        {
            Menu();
            Play.Do("click /Main Camera B_give_coin_anyway");
            Assert.Equal("1-0-0-0-1-15-1", Data1);
            Assert.Equal("Menu3_waitting_start", Application.loadedLevelName);
        }

        [Fact]
        public void Coins_buy_only_with_enough_and_free_coins_only_at_zero()
        {
            Menu("data1=1-0-0-0-1-42-1");
            // cargo12 costs 30, taking 42 to 12 and setting flag 5; cargo11 then costs 13, more
            // than the 12 left, so only the error page shows and nothing is saved.
            Play.Do("click /Main Camera B_coin_buy_cargo12");
            Assert.Equal("2", State("/UI Root/stone/tank1"));
            Assert.Equal("1-0-0-0-1-12-1", Data1);
            Play.Do("click /Main Camera B_coin_buy_cargo11");
            Assert.True(Shown("/UI Root/stone/confirm_error"));
            Assert.Equal("1", State("/UI Root/stone/buy_garage11"));
            Assert.Equal("1-0-0-0-1-12-1", Data1);
            Assert.Equal("0000110000", Flags);
            // With 12 coins the free-coins button changes nothing; it gives 15 only when the coins
            // are 0, as the test above shows.
            Play.Do("click /Main Camera B_give_coin_anyway");
            Assert.Equal("1-0-0-0-1-12-1", Data1);
        }

        [Fact]
        public void Money_store_asks_the_billing_plug_in_which_answers_unpaid()
        {
            Menu();
            // The info label shows its waiting text at once; the plug-in call is printed only
            // after the wait.
            Play.Do("click /Main Camera B_buy_cargo21");
            Assert.Equal("[0080ff]通信中 请稍后...[-]", Play.Get<UILabel>("/UI Root/stone/show_zhifubao_info/zhifubao_info").text);
            Play.Do("wait 2");
            // The call passes the item name, its code 21, a price and the camera that receives the
            // answer; the unpaid answer leaves money_bought_garage[2] false.
            Assert.True(Printed("UnityHelper.mypay(高级战车1, 21, 1.99, 1, Main Camera)"));
            Assert.Equal("支付失败：未付款", Play.Get<UILabel>("/UI Root/stone/network_wrong/Text").text);
            Assert.False(SET_arg.money_bought_garage[2]);
            // The info panel is gone after 6 more seconds.
            Play.Do("wait 6");
            Assert.False(Shown("/UI Root/stone/show_zhifubao_info"));
        }

        [Theory]
        [InlineData("B_buy_cargo14", "0010100000")]
        [InlineData("B_buy_cargo21", "0100101000")]
        [InlineData("B_buy_cargo22", "0100100100")]
        [InlineData("B_buy_cargo23", "0100100010")]
        [InlineData("B_buy_cargo24", "0001100000")]
        public void A_paid_item_sets_its_flags_and_is_saved(string button, string flags)
        {
            // Each paid button sets its own flags on the default 0000100000: cargo21 sets flags 1
            // and 6, and cargo14 sets flag 2.
            Menu();
            AndroidJavaClass.AnswerPaid();
            Play.Do("click /Main Camera " + button, "wait 2");
            Assert.Equal(flags, Flags);
            Assert.True(Shown("/UI Root/stone/Confirm_message"));
        }

        [Fact]
        public void Orders_are_stored_queried_and_cleared_when_unpaid()
        {
            // A stored OrderId has the form order|item; at start only the part before the bar is
            // queried, and the unpaid answer clears the stored id to an empty string.
            Menu("OrderId=A1|21");
            Assert.True(Printed("UnityHelper.query(A1, Main Camera)"));
            Assert.Equal("", PlayerPrefs.GetString("OrderId", "?"));
            // OnPay_OrderId stores the whole string; the buy and a 3 s wait lead to a query of B2
            // and the same clearing.
            Host.Send(Cam, "OnPay_OrderId", "B2|22");
            Assert.Equal("B2|22", PlayerPrefs.GetString("OrderId", "?"));
            Play.Do("click /Main Camera B_buy_cargo22", "wait 3");
            Assert.True(Printed("UnityHelper.query(B2, Main Camera)"));
            Assert.Equal("", PlayerPrefs.GetString("OrderId", "?"));
        }

        [Fact]
        public void Failed_queries_are_counted_and_the_order_dropped_at_seven()
        {
            Menu("query_time=5");
            Host.Send(Cam, "OnPay_OrderId", "C3|23");
            // Each OnQuery_Fail adds 1 to query_time and keeps the order, taking 5 to 6; the next
            // fail reaches 7, drops the order and stores 0 as the count.
            Host.Send(Cam, "OnQuery_Fail", "");
            Assert.Equal("6", PlayerPrefs.GetString("query_time", ""));
            Assert.Equal("C3|23", PlayerPrefs.GetString("OrderId", ""));
            Host.Send(Cam, "OnQuery_Fail", "");
            Assert.Equal("", PlayerPrefs.GetString("OrderId", "?"));
            Assert.Equal("0", PlayerPrefs.GetString("query_time", ""));
        }

        [Fact]
        public void Missing_wallet_apps_are_reported()
        {
            Menu();
            Host.Send(Cam, "On_No_Zhifubao", "");
            Assert.Contains("未安装支付宝", Play.Get<UILabel>("/UI Root/stone/install_message").text);
            // After 7 seconds the game asks the plug-in to install the missing wallet app; the
            // other missing-app callback instead opens two panels, which the quit button closes.
            Play.Do("wait 7");
            Assert.True(Printed("UnityHelper.inatall_zhifubao()"));
            Host.Send(Cam, "On_No_Weixin", "");
            Assert.True(Shown("/UI Root/get_broken_doors") && Shown("/UI Root/stone/VIP_fail"));
            Play.Do("click /Main Camera B_quit_no_weixin");
            Assert.False(Shown("/UI Root/get_broken_doors"));
        }

        [Fact]
        public void Pay_buttons_call_the_other_billing_plug_in()
        {
            Menu();
            Assert.True(Printed("cn.bmob.pay.UnityHelper.init(你的appId)"));
            // The gui command clicks an on-screen button by its label; the two printed calls
            // differ in their item texts and in the last argument, 0 or 1.
            Play.Do("gui 支付宝支付0.02元", "gui 微信支付0.02元");
            Assert.True(Printed("cn.bmob.pay.UnityHelper.pay(商品名1, 描述1, 0.02, 0, unityObj)"));
            Assert.True(Printed("cn.bmob.pay.UnityHelper.pay(商品名2, 描述2, 0.02, 1, unityObj)"));
        }

        [Fact]
        public void Saved_records_are_loaded_and_saved_back_unchanged()
        {
            // data1 maps to missions 1 to 5 as 0 or 1, then the coins, then misson_6_F. Opening
            // and closing the setting page and pressing OK must write both records back unchanged.
            Menu("data1=0-1-1-1-0-45-3", Bought("1010110014"));
            Assert.True(!SET_arg.misson_1_F && SET_arg.misson_2_F && SET_arg.misson_3_F && SET_arg.misson_4_F && !SET_arg.misson_5_F);
            Assert.Equal(45, SET_arg.user_coin);
            Assert.Equal(3, SET_arg.misson_6_F);
            Assert.Equal("2", State("/UI Root/stone/buy_garage11"));
            Assert.Equal("1", State("/UI Root/stone/tank2"));
            Play.Do("click /Main Camera Show_setting_page", "wait 0", "click /UI Root/setting_panel quit_setting", "click /Main Camera B_OK");
            Assert.Equal("0-1-1-1-0-45-3", Data1);
            Assert.Equal("1010110014", Flags);
        }

        [Fact]
        public void Bought_items_of_another_machine_or_a_broken_record_are_reset()
        {
            // Both a record with another machine's id and a record too short to hold any id are
            // replaced, giving this machine's id, the default flags and a suffix ending in d, 25
            // characters in all.
            foreach (string other in new[] { "cdzzzzzze1zzz1111111114" + "5c", "broken" })
            {
                Menu("data2=" + other);
                string data2 = PlayerPrefs.GetString("data2", "");
                Assert.StartsWith(SET_arg.machine_id + "0000100000", data2);
                Assert.True(data2.Length == 25 && data2.EndsWith("d"));
                // The reset also clears the vip card, the bought item at index 1 and the picked
                // tank.
                Assert.True(!SET_arg.use_garage_rugged_4_F && !SET_arg.money_bought_garage[1] && SET_arg.use_garage_ahead == 0);
            }
        }
    }
}
