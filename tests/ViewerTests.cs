/*
 * Checks the model viewer scene: its IMGUI buttons store codes in the statics of Variable,
 * textures follow on the next frame, and only one skin shows at a time. It also checks that the
 * camera zooms with the scroll wheel and that the model turns when dragged and on its own. Each
 * test loads Scenes.Viewer, gives scripted input, and reads back transforms, renderers and the
 * camera.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ViewerTests
    {
        /// <summary>
        /// The five parts that the type buttons retexture, in the same order as textura1 to
        /// textura4 and then bazooca.
        /// </summary>
        static readonly string[] Parts = { "/Model/part1", "/Model/part2", "/Model/part3", "/Model/part4", "/Model/part5" };

        static float Yaw() // the model's y angle in (-180, 180]
        {
            float y = Play.Get<Transform>("/Model").eulerAngles.y;
            // eulerAngles.y lies in [0, 360); values above 180 are shifted down so a small turn
            // either way stays small, for example 350 becomes -10.
            return y > 180 ? y - 360 : y;
        }

        [Fact]
        public void Animation_buttons_store_their_codes()
        {
            Play.Start(Scenes.Viewer);
            Play.Do("gui Stand_up1");
            Assert.Equal(19, Variable.animacion);
            Play.Do("gui Attack_3");
            Assert.Equal(28, Variable.animacion);
        }

        [Fact]
        public void Texture_buttons_set_every_part_on_the_next_frame()
        {
            Play.Start(Scenes.Viewer);
            Play.Do("gui Type 1", "gui Type 3");
            // The variables change at once, but the renderers keep texture 1 until the next frame.
            Assert.Equal(new[] { 3, 3, 3, 3, 3 }, new[] { Variable.textura1, Variable.textura2, Variable.textura3, Variable.textura4, Variable.bazooca });
            for (int i = 0; i < 5; i++) Assert.Equal("part" + (i + 1) + "_tex1", Play.Get<Renderer>(Parts[i]).material.mainTexture.name);
            Play.Do("wait 0");
            for (int i = 0; i < 5; i++) Assert.Equal("part" + (i + 1) + "_tex3", Play.Get<Renderer>(Parts[i]).material.mainTexture.name);
        }

        [Fact]
        public void Skin_buttons_show_exactly_one_skin()
        {
            Play.Start(Scenes.Viewer);
            Play.Do("gui Three");
            for (int i = 1; i <= 5; i++) Assert.Equal(i == 3, Play.Get<Renderer>("/Model/skin" + i).enabled);
        }

        [Fact]
        public void Scroll_wheel_zooms_by_velocidadZoom_per_unit()
        {
            Play.Start(Scenes.Viewer);
            Camera cam = Play.Get<Camera>("/Main Camera");
            float step = Play.Get<Camara_f>("/Main Camera").velocidadZoom;
            Play.Do("scroll 2");
            // The field of view starts at 60 and each scroll unit subtracts velocidadZoom; the
            // scroll of -1 adds one step back, leaving 60 minus one step.
            Assert.Equal(60 - 2 * step, cam.fieldOfView, 3);
            Play.Do("scroll -1");
            Assert.Equal(60 - step, cam.fieldOfView, 3);
        }

        [Fact]
        public void Dragging_turns_the_model_and_release_leaves_it_to_auto_rotate()
        {
            Play.Start(Scenes.Viewer);
            Play.Do("drag 3 0", "drag 3 0", "drag 3 0");
            float yaw = Yaw();
            Assert.InRange(yaw, -45, -5); // toward the accumulated -45 degrees (3 x 3 x sensibilidad 5), against auto-rotate
            float t = Time.time;
            Play.Do("wait 1");
            Assert.Equal(yaw + 20 * (Time.time - t), Yaw(), 2); // only Rotacion turns it now
        }

        [Fact]
        public void Model_auto_rotates_velocidad_degrees_per_second()
        {
            Play.Start(Scenes.Viewer);
            float speed = Play.Get<Rotacion>("/Model").velocidad;
            Play.Do("wait 1");
            // Comparing against speed times Time.time relies on the yaw and the game clock both
            // starting from 0 when the scene starts.
            Assert.Equal(speed * Time.time, Yaw(), 2);
        }
    }
}
