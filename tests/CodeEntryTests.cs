/*
 * Types text into the game hall's IP field label, clicks the manual_join_game handler on Main
 * Camera and checks what follows. A wrong five-character code loads Menu1_START and leaves the
 * SET_arg unlock flags false. keymakeempty wipes saved PlayerPrefs and quits 2 s later. A
 * placeholder or empty field leaves the hall loaded, unconnected and running. Each test starts the
 * hall fresh and lets it run 0.1 s before typing.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    // What is typed into the hall's IP field and sent with manual_join_game, other than an address.
    public class CodeEntryTests
    {
        /// <summary>
        /// Path of the label whose text the hall reads; the type command and Play.Get both address
        /// it by this same path.
        /// </summary>
        const string Field = "/UI Root/Scene_game_hall_Panel/IP_Simple Input/Label";

        [Fact]
        public void Wrong_code_sends_the_player_back_to_the_menu()
        {
            Play.Start("Menu2_game_hall");
            // A code ending in 2; this test ties it to use_garage_rugged_4_F, which must stay
            // false after the menu is reloaded.
            Play.Do("wait 0.1", "type " + Field + " zzzz2", "click /Main Camera manual_join_game");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
            Assert.False(SET_arg.use_garage_rugged_4_F);
        }

        [Fact]
        public void Keymakeempty_clears_the_saved_data_and_quits_2s_later()
        {
            Play.Start("Menu2_game_hall", "name=Bob");
            Play.Do("wait 0.1", "type " + Field + " keymakeempty", "click /Main Camera manual_join_game");
            // Right after the click the name saved by Play.Start is gone, so GetString falls back
            // to its default.
            Assert.Equal("none", PlayerPrefs.GetString("name", "none"));
            // At 1.9 s QuitCalled is still false, and one more 0.1 s makes it true, which pins the
            // delay at 2 s.
            Play.Do("wait 1.9");
            Assert.False(Application.QuitCalled);
            Play.Do("wait 0.1");
            Assert.True(Application.QuitCalled);
        }

        // ---- the rules ----

        // Every kind of 5-character code (the last character) checks its own part; a wrong one unlocks nothing.
        [Theory]
        [InlineData("zzzz0")]
        [InlineData("zzzz1")]
        [InlineData("zzzz3")]
        [InlineData("zzzz9")]
        public void Each_kind_of_wrong_code_returns_to_the_menu_unlocking_nothing(string code)
        {
            Play.Start("Menu2_game_hall");
            Play.Do("wait 0.1", "type " + Field + " " + code, "click /Main Camera manual_join_game");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
            // All four unlock flags are checked together, so no kind of wrong code may unlock
            // another kind's part either.
            Assert.False(SET_arg.use_garage_rugged_2_F || SET_arg.use_garage_rugged_3_F || SET_arg.use_garage_rugged_4_F || SET_arg.money_bought_garage[2]);
        }

        [Theory]
        [InlineData("手动输入IP")]
        [InlineData("")]
        public void Placeholder_or_empty_field_does_nothing(string text)
        {
            Play.Start("Menu2_game_hall");
            Play.Do("wait 0.1");
            // The label text is set directly rather than typed, since the empty case has nothing
            // to type.
            Play.Get<UILabel>(Field).text = text;
            // 2.5 s gives any delayed scene load, quit or connection time to happen; none of them
            // may.
            Play.Do("click /Main Camera manual_join_game", "wait 2.5");
            Assert.Equal("Menu2_game_hall", Application.loadedLevelName);
            Assert.False(Application.QuitCalled || TNManager.isConnected);
        }
    }
}
