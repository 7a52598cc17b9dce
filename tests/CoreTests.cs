/*
 * Exercises the engine helpers the game builds on. It covers node actions run in sequence or in
 * parallel and stopped by tag, a world-space scale tween and two easing curves, persistent
 * singletons that outlive scene travel and report each stage of it, and the Hashtable JSON reader
 * and writer. TravelLog is the singleton under test: it records the travel callbacks and counts
 * its own updates, so the travel test can check both the order of the stages and that updates keep
 * coming after several trips.
 */
using System.Collections;
using TaldaRio;
using TaldaRio.Events;
using TaldaRio.Extensions;
using UnityEngine;
using Xunit;

namespace Dominoes.Tests
{
    /// <summary>
    /// Built on ReuseGameObject, so Instance takes over a GameObject already named TravelLog
    /// instead of making its own, as the travel test checks.
    /// </summary>
    public class TravelLog : PersistentSingleton<TravelLog, ReuseGameObject>
    {
        public readonly List<string> Seen = new List<string>();
        public int Updates;
        protected override void OnUpdate() { Updates++; }
        protected override void OnTravelToSceneStarted(string prev, string next) { Seen.Add("started " + prev + ">" + next); }
        /// <summary>
        /// CurrentScene is read when travel completes. The entry names the Scene component the new
        /// scene made ("LobbyScene"), or "none" if it made none.
        /// </summary>
        protected override void OnTravelToSceneCompleted(string prev, string next) { Seen.Add("completed " + next + " " + (CurrentScene ? CurrentScene.name : "none")); }
    }

    public class CoreTests : EngineTest
    {
        [Fact]
        public void ActionsRunInSequenceStopByTagAndNeedAnActiveNode()
        {
            Node node = Make<Node>("Node");
            List<string> seen = new List<string>();
            node.transform.localPosition = new Vector3(1, 1, 0);
            // The move changes only y: x stays 1 while y goes from 1 toward 5 over 1 s. Half-way,
            // at 0.5 s, the node is at (1,3), and at the end it is at (1,5).
            NodeAction seq = new NodeActionSequence(new NodeActionMoveToAxis(1f, new Vector3(5, 5, 0), false, true, false),
                new NodeActionInvoke(() => seen.Add("invoke")), new NodeActionInvoke(() => seen.Add("second")));
            Assert.True(node.RunAction(seq.OnFinish(a => seen.Add("finished"))));
            node.RunAction(new NodeActionParallel(new NodeActionDelay(5f)).SetTag("keep"));
            node.RunAction(new NodeActionParallel(new NodeActionDelay(5f)).SetTag("drop"));
            // Both parallel actions are 5 s delays with different tags. Stopping by type and the
            // tag "drop" removes only the second, so "keep" is the one action still running once
            // the sequence ends.
            node.StopAction<NodeActionParallel>(null, "drop");
            StandIn.Frame(0.5f);
            Assert.Equal(new Vector3(1, 3, 0), node.transform.localPosition);
            StandIn.Frame(0.5f);
            // The two invokes run in order after the move, and OnFinish fires after both.
            Assert.Equal(new[] { "invoke", "second", "finished" }, seen);
            Assert.Equal(new Vector3(1, 5, 0), node.transform.localPosition);
            Assert.Equal("keep", node.RunningActions.Single().Tag);

            // A node on an inactive GameObject refuses new actions, and RunAction returns false.
            node.gameObject.SetActive(false);
            Assert.False(node.RunAction(new NodeActionDelay(1f)));
        }

        [Fact]
        public void ScaleToInWorldSpaceAndEasing()
        {
            Node parent = Make<Node>("Parent");
            parent.transform.localScale = new Vector3(2, 2, 2);
            Node node = Make<Node>("Node", parent.transform);
            // With the world-space flag, the target 3 is the lossy scale. Under a parent of scale
            // 2 the node ends at local scale 1.5, so lossyScale.x comes out as 3.
            node.RunAction(new NodeActionScaleTo(1f, 3f, true));
            StandIn.Frame(1f);
            Assert.Equal(3f, node.transform.lossyScale.x, 3);
            // Exp10Out at t = 0.5 is 1 - 2^(-10·0.5) = 1 - 2^-5 = 0.96875.
            Assert.Equal(1f - Mathf.Pow(2, -5), Interpolator.Exp10Out.Interpolate(0.5f), 4);
            // ElasticIn with 0.6 dips below zero at t = 0.8, so an eased value can undershoot its
            // start.
            Assert.True(new Interpolator.ElasticIn(0.6f).Interpolate(0.8f) < 0f);
        }

        [Fact]
        public void PersistentSingletonsSpawnOrNotAndFollowTravel()
        {
            // With no GameController in the scene, Instance is null rather than spawning one.
            Assert.Null(GameController.Instance);
            GameObject named = new GameObject("TravelLog");
            TravelLog log = TravelLog.Instance;
            Assert.Same(named, log.gameObject);
            Assert.Same(log, TravelLog.Instance);

            StandIn.RegisterScene("Lobby", () => { Make<Scene>("LobbyScene"); new GameObject("GameCamera", typeof(Camera)); });
            Make<Scene>("OldScene");
            GlobalEventManager.EventDelegate<AppLifeCycleTravelNewSceneLoadedEvent> loaded = e => log.Seen.Add("loaded " + Traveler.IsTraveling);
            GlobalEventManager.AddListener(loaded);
            // The same listener is added twice, yet "loaded True" appears only once, so it is
            // stored a single time. It fires while Traveler.IsTraveling is still true, between the
            // started and completed callbacks.
            GlobalEventManager.AddListener(loaded);
            Traveler.TravelTo("Lobby");
            // No earlier travel means no previous scene name, so the first entry reads "started
            // >Lobby".
            Assert.Equal(new[] { "started >Lobby", "loaded True", "completed Lobby LobbyScene" }, log.Seen);
            Assert.False(Traveler.IsTraveling);
            // The singleton survives the scene change: Unity's bool conversion would be false for
            // a destroyed object.
            Assert.True(log);

            // The first scene, placed again on the way back, makes no second GameController or ToastManager.
            StandIn.RegisterScene("Entry", () => { Make<Scene>("EntryScene"); new GameObject("GameCamera", typeof(Camera)); MakeController(); ToastTests.BuildToasts(new WidgetToast[3]); });
            Traveler.TravelTo("Entry");
            Traveler.TravelTo("Lobby");
            Traveler.TravelTo("Entry");
            Assert.Single(FindObjectsOfType<GameController>());
            Assert.Single(FindObjectsOfType<ToastManager>());
            // Three frames after all that travel give exactly three OnUpdate calls, so repeated
            // trips add no extra updates.
            int updates = log.Updates;
            StandIn.Frames(3);
            Assert.Equal(updates + 3, log.Updates);
            // Log holds every message from Application.logMessageReceived since the test began, so
            // this catches an exception logged during any of the trips.
            Assert.DoesNotContain(Log, l => l.Contains("Exception"));
        }

        [Fact]
        public void JsonReadsObjectsArraysAndNumbersAndRejectsOthers()
        {
            // Integers come back as long (1L) and fractions as double, while strings and bools
            // keep their types and JSON null becomes null in the ArrayList.
            Hashtable hash = "{\"a\":{\"b\":[1,2.5,\"x\",true,null]},\"n\":7}".FromJSONString();
            ArrayList list = (ArrayList)hash.GetHash("a")["b"];
            Assert.Equal(new object[] { 1L, 2.5, "x", true, null }, list.ToArray());
            // Get<T> converts the stored long 7 to an int, and for an absent key it returns the
            // default it was given.
            Assert.Equal(7, hash.Get<int>("n", 0));
            Assert.Equal("none", hash.Get<string>("missing", "none"));
            // Only an object at the top level parses; a top-level array or plain text gives null.
            Assert.Null("[1,2]".FromJSONString());
            Assert.Null("not json".FromJSONString());
            // Writing the hash back to JSON and reading it again gives an equal array.
            Assert.Equal(hash.GetHash("a")["b"], hash.ToJSONString().FromJSONString().GetHash("a")["b"]);
        }
    }
}
