/*
 * Exercises the game's small helpers under the engine host. These are the HTTP request manager
 * against a loopback TCP listener, sprite frame playback, shader and transform effects, a
 * two-level keyed dictionary and the delayed-call scheduler. Each test sets fields while objects
 * are inactive or freshly made, then advances time through EngineHost by single frames, fixed
 * frame counts, fixed seconds or polling until a condition holds. It then asserts on the visible
 * state or on the callbacks it collected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welrolio.Tests
{
    public class HelperTests : GameTest
    {
        [Fact]
        public void HttpRequestAnswersTheBodyAndGivesUpAfterTenSeconds()
        {
            StartGame();
            // Port 0 lets the system pick a free port, and the URL is built from the port the
            // listener actually bound.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/a";
            // Only one accept is issued, so exactly one connection is ever served: it reads one
            // request of up to 4096 bytes, sends a fixed response whose Content-Length of 5
            // matches the body "hello", then closes. Every later request reaches a listener that
            // never accepts it.
            server.AcceptTcpClientAsync().ContinueWith(t =>
            {
                NetworkStream s = t.Result.GetStream();
                s.Read(new byte[4096], 0, 4096);
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 5\r\nConnection: close\r\n\r\nhello");
                s.Write(reply, 0, reply.Length);
                t.Result.Close();
            });
            var answers = new List<string>();
            HttpRequestManager.Instance.Request(url, answers.Add);
            // The short sleep inside the poll gives the background server continuation time to
            // reply between engine steps; RunUntil returns false if the 200 limit runs out first.
            Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return answers.Count == 1; }, 200));
            Assert.Equal("hello", answers[0]);

            // Neither of these two requests can be served, because the single accept is already
            // used. At 9.5 seconds nothing new has arrived. By 10.5 seconds exactly one
            // "OverTime!" has been added, so only one of the pair reports the timeout through its
            // callback.
            HttpRequestManager.Instance.Request(url, answers.Add, true);
            HttpRequestManager.Instance.Request(url, answers.Add);
            EngineHost.RunSeconds(9.5f);
            Assert.Single(answers);
            EngineHost.RunSeconds(1);
            Assert.Equal(new[] { "hello", "OverTime!" }, answers);
            // Once the listener is stopped the connection is refused at once, and the request made
            // with the extra true argument delivers an answer other than the timeout text well
            // inside the polling limit.
            server.Stop();

            HttpRequestManager.Instance.Request(url, answers.Add, true);
            Assert.True(EngineHost.RunUntil(() => { Thread.Sleep(5); return answers.Count == 3; }, 200));
            Assert.NotEqual("OverTime!", answers[2]);
        }

        [Fact]
        public void FramesPlayForwardOrPingPongThenEnd()
        {
            var go = new GameObject("Smoke", typeof(RectTransform), typeof(Image));
            // The object is kept inactive while the component's fields are filled, so playback
            // starts only on activation, with the sprite list, repeat count and modes already set.
            go.SetActive(false);
            PlayFrameBySprites play = go.AddComponent<PlayFrameBySprites>();
            play.m_SpriteList = EngineHost.Blanks<Sprite>(play, "Frame", 3);
            play.m_RepeatTime = 2;
            play.m_PlayType = PlayFrameType.PingPong;
            play.m_EndType = PlayFrameEndType.Disable;
            go.SetActive(true);
            var shown = new List<string>();
            Image image = go.GetComponent<Image>();
            // The loop stops at 20 frames or as soon as the object deactivates itself. It records
            // a sprite name only when it differs from the last one recorded, so frames held for
            // several engine frames count once.
            for (int i = 0; i < 20 && go.activeSelf; i++)
            {
                if (shown.Count == 0 || shown[shown.Count - 1] != image.sprite.name) shown.Add(image.sprite.name);
                EngineHost.Frame();
            }
            // Three blank sprites named Frame0 to Frame2 with PingPong and a repeat time of 2 play
            // out and back (0, 1, 2, 1, 0), after which the Disable end type switches the object
            // off.
            Assert.Equal(new[] { "Frame0", "Frame1", "Frame2", "Frame1", "Frame0" }, shown);
            Assert.False(go.activeSelf);

            // With the Show end type, the image colour set to clear is back at full alpha once two
            // seconds of playback have passed.
            image.color = Color.clear;
            play.m_EndType = PlayFrameEndType.Show;
            go.SetActive(true);
            EngineHost.RunSeconds(2);
            Assert.Equal(1f, image.color.a);
            go.SetActive(false);

            // Forward at speed 0.1 with one repeat: after 5 frames the second sprite shows, and 8
            // frames later the Destroy end type has removed the object, which Unity's overloaded
            // equality reports as null.
            play.m_PlayType = PlayFrameType.Forward;
            play.m_EndType = PlayFrameEndType.Destroy;
            play.m_RepeatTime = 1;
            play.m_PlaySpd = 0.1f;
            go.SetActive(true);
            EngineHost.RunFrames(5);
            Assert.Equal("Frame1", image.sprite.name);
            EngineHost.RunFrames(8);
            Assert.True(go == null);
        }

        [Fact]
        public void SmallEffectsMoveTheirMaterialAndTransform()
        {
            var air = new GameObject("Air", typeof(RectTransform), typeof(Image));
            air.SetActive(false);
            HotAir hot = air.AddComponent<HotAir>();
            hot.m_Time = 1;
            hot.m_YOffset = 0.5f;
            hot.m_XOffset = -0.5f;
            hot.m_Power = 0.3f;
            // Activation comes last so HotAir starts with the timing, offsets and power already
            // set; the material is read afterwards from the Image.
            air.SetActive(true);
            Material material = air.GetComponent<Image>().material;
            EngineHost.RunSeconds(1.5f);
            // After 1.5 seconds with a one-second time the Y scroll lies between 0.2 and 0.3 and
            // the X scroll, whose offset is negative, between -0.3 and -0.2. The power is copied
            // unchanged.
            Assert.InRange(material.GetFloat("_DistortionScrollY"), 0.2f, 0.3f);
            Assert.InRange(material.GetFloat("_DistortionScrollX"), -0.3f, -0.2f);
            Assert.Equal(0.3f, material.GetFloat("_DistortionPower"));
            air.SetActive(false);
            // Once the object is disabled the scroll value no longer moves: it reads the same
            // after another 0.3 seconds.
            float stopped = material.GetFloat("_DistortionScrollY");
            EngineHost.RunSeconds(0.3f);
            Assert.Equal(stopped, material.GetFloat("_DistortionScrollY"));

            var mask = new GameObject("Mask", typeof(RectTransform));
            ParticleMask particle = mask.AddComponent<ParticleMask>();
            particle.m_Material = new Material();
            mask.transform.position = new Vector3(10, 20, 0);
            (mask.transform as RectTransform).sizeDelta = new Vector2(200, 100);
            // The mask bounds are the rect centred on the position: x spans 10 ± 200/2, giving -90
            // to 110, and y spans 20 ± 100/2, giving -30 to 70. They are read without running a
            // frame.
            Assert.Equal(new[] { -90f, -30f, 110f, 70f }, System.Array.ConvertAll(new[] { "_MinX", "_MinY", "_MaxX", "_MaxY" }, particle.m_Material.GetFloat));

            var spin = new GameObject("Spin");
            spin.transform.eulerAngles = new Vector3(0, 30, 0);
            spin.AddComponent<Rotate>();
            EngineHost.RunFrames(30);
            // Starting from 30 degrees about y, thirty frames of Rotate leave the angle at 130,
            // compared to zero decimal places.
            Assert.Equal(130f, spin.transform.eulerAngles.y, 0);
        }

        [Fact]
        public void MultiKeyDictionaryAddsTheOuterKeyOnReadOnly()
        {
            var dic = new MultiKeyDictionary<string, int, string>();
            // ContainsKey on a missing pair adds nothing, so the dictionary stays empty.
            Assert.False(dic.ContainsKey("a", 1));
            Assert.Empty(dic);
            // Reading the outer indexer for "a" creates its inner dictionary, which is why Count
            // becomes 1 once the value is stored through it.
            dic["a"][1] = "x";
            Assert.True(dic.ContainsKey("a", 1));
            // The outer key "a" existing does not make (a, 2) present, and probing "b" does not
            // add an outer entry, so Count stays at one.
            Assert.False(dic.ContainsKey("a", 2) || dic.ContainsKey("b", 1));
            Assert.Single(dic);
        }

        [Fact]
        public void DelayedActionsRunOnTimeAndANamedCoroutineReplacesTheLast()
        {
            var calls = new List<string>();
            // The float overload waits one second while the int overload waits three frames.
            // Re-adding a coroutine under key "k" drops the first one, and removing "gone" stops
            // its coroutine before it logs.
            DelayCallAction.Instance.DelayStart(1f, () => calls.Add("second"));
            DelayCallAction.Instance.DelayStart(3, () => calls.Add("frame"));
            DelayCallAction.Instance.AddCoroutine("k", Later(calls, "old"));
            DelayCallAction.Instance.AddCoroutine("k", Later(calls, "new"));
            DelayCallAction.Instance.AddCoroutine("gone", Later(calls, "gone"));
            DelayCallAction.Instance.RemoveCoroutine("gone");
            // Two frames is short of both the three-frame call and the half-second coroutines, so
            // nothing has run yet.
            EngineHost.RunFrames(2);
            Assert.Empty(calls);
            EngineHost.RunSeconds(0.9f);
            // By 0.9 seconds the three-frame call and the surviving "new" coroutine have run;
            // "old" and "gone" never add anything.
            Assert.Equal(new[] { "frame", "new" }, calls);
            EngineHost.RunSeconds(0.2f);
            // The one-second call comes last, just after the 1.0-second mark, making it the third
            // entry.
            Assert.Equal("second", calls[2]);
        }

        private static IEnumerator Later(List<string> calls, string name)
        {
            // Every coroutine built here waits half a second before recording its name.
            yield return new WaitForSeconds(0.5f);
            calls.Add(name);
        }
    }
}
