/*
 * Shows a loading splash with one randomly chosen demon image, then reveals random candle objects
 * each time the map reports a drawn room, until none are left hidden. Create fills the candle pool
 * that SetCount divides, so it must run first. SetMapId must come before Create for the id to
 * appear in the text.
 */
using System.Collections.Generic;
using Assets.game.common.locale;
using Assets.game.map;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.game.section.gameplay.ui
{
    internal class LoadingUI : GUIBehaviour
    {
        private int candlesByRoom;
        private readonly List<GameObject> candles = new List<GameObject>();
        private readonly List<GameObject> demons = new List<GameObject>();
        private string mapId = string.Empty;

        public LoadingUI(RectTransform parent) : base("prefab/ui/LoadingSplash", parent)
        {
            GEvent.Attach(Map.DRAW_ROOM, OnDraw, this);
        }

        private void OnDraw(object obj)
        {
            // Each drawn room reveals candlesByRoom + 1 candles. A picked candle is removed from
            // the pool, so no candle is shown twice, and the loop returns early once the pool is
            // empty.
            for (var i = 0; i < candlesByRoom + 1; i++)
            {
                if (candles.Count == 0)
                    return;

                var idx = Random.Range(0, candles.Count);
                candles[idx].SetActive(true);
                candles.RemoveAt(idx);
            }
        }

        public void SetMapId(string id)
        {
            mapId = id;
        }

        public void SetCount(int count)
        {
            // This is integer division: 10 candles over 3 rooms gives 3 per room. When rooms
            // outnumber candles, the result is raised to 1. A count of zero throws
            // DivideByZeroException.
            candlesByRoom = candles.Count / count;
            if (candlesByRoom == 0)
                candlesByRoom = 1;
        }

        public override void Create()
        {
            base.Create();
            CreateElementsMap("_");

            var trPB = GetElement("_PB").transform;

            for (var i = 0; i < trPB.childCount; i++)
                candles.Add(trPB.GetChild(i).gameObject);

            var trDemons = GetElement("_Demons").transform;

            for (var i = 0; i < trDemons.childCount; i++)
                demons.Add(trDemons.GetChild(i).gameObject);

            GetElementComponent<Text>("_Loading").text = Locale.GetString("splash_loading_text") + ' ' + mapId;
            demons[Random.Range(0, demons.Count)].SetActive(true);
        }
    }
}
