// Set-up of the model viewer: the model's five textured parts (a renderer each with three placeholder
// textures), five skins, the camera, and the viewer's scripts on them.
using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        static void ModelViewer()
        {
            // The camera carries the viewer's camera, button, texture and skin scripts, with a
            // field of view of 60.
            GameObject cam = Go("/Main Camera", typeof(Camera), typeof(Camara_f), typeof(Buttons), typeof(Buttons_texture), typeof(Skins));
            cam.GetComponent<Camera>().fieldOfView = 60;
            cam.GetComponent<Camara_f>().velocidadZoom = 10;
            GameObject model = Go("/Model", typeof(Variable), typeof(Mouse_1), typeof(Rotacion));
            Mouse_1 mouse = model.GetComponent<Mouse_1>();
            // The model gets the mouse values 5, 1 and 10 and a rotation speed of 20.
            mouse.sensibilidad = 5; mouse.factor = 1; mouse.suavizado = 10;
            model.GetComponent<Rotacion>().velocidad = 20;

            Type[] parts = { typeof(textura_1), typeof(textura_2), typeof(textura_3), typeof(textura_4), typeof(textura_5) };
            for (int i = 0; i < parts.Length; i++)
            {
                // Each part gets a Renderer and the texture script of the same index. For example,
                // "part3" gets textura_3.
                GameObject part = Go("/Model/part" + (i + 1), typeof(Renderer), parts[i]);
                string[] names = { "part" + (i + 1) + "_tex1", "part" + (i + 1) + "_tex2", "part" + (i + 1) + "_tex3" };
                // The component is looked up by its type's name.
                Component c = part.GetComponent(parts[i].Name);
                // The first two parts use the fields textura1 to textura3, and the other three use
                // texture1 to texture3. For example, part1 gets textura1 = "part1_tex1", while
                // part3 gets texture1 = "part3_tex1".
                string[] fields = i < 2 ? new[] { "textura1", "textura2", "textura3" } : new[] { "texture1", "texture2", "texture3" };
                for (int k = 0; k < 3; k++) Wire(c, fields[k], Blank(names[k]));
            }
            // The five skins are renderer objects under "/Model", handed to the Skins script on
            // the camera.
            Skins skins = cam.GetComponent<Skins>();
            skins.skin1 = Go("/Model/skin1", typeof(Renderer));
            skins.skin2 = Go("/Model/skin2", typeof(Renderer));
            skins.skin3 = Go("/Model/skin3", typeof(Renderer));
            skins.skin4 = Go("/Model/skin4", typeof(Renderer));
            skins.skin5 = Go("/Model/skin5", typeof(Renderer));
        }
    }
}
