using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void Prologue_moves_on_to_the_main_menu_and_stays_silent_when_muted()
        {
            Play.Start("Menu0", "data1=1-1-0-0-1-0-7");
            Assert.False(Play.Get<AudioSource>("/Main Camera").isPlaying);
            Play.Do("wait 4.2");
            Assert.Equal("Menu0", Application.loadedLevelName);
            Play.Do("wait 0.1");
            Assert.Equal("Menu1_START", Application.loadedLevelName);
        }
    }
}
