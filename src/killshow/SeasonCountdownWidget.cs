/*
 * Counts down to the end of the season set with SetSeason, using server time. A coroutine rewrites
 * the label every 0.2 seconds until Stop is called.
 */
using System.Collections;
using Zaltanix.Core.Game.Base.Model.Seasons;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.controllers;
using TMPro;
using UnityEngine;
using Zenject;

namespace zaltanix.killshow
{
    public class SeasonCountdownWidget : MonoBehaviour
    {
        public TextMeshProUGUI timeLeftLabel;

        [Inject] private ServerTimeController _serverTime;

        private Season _season;

        public void SetSeason(Season newSeason)
        {
            _season = newSeason;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Each Show starts another loop, so calling Show twice without Stop in between leaves
            // two coroutines writing the same label. SetSeason must come first, because the loop
            // reads _season.
            StartCoroutine(CountDown());
        }

        public void Stop()
        {
            // Stops every coroutine on this behaviour, not only the countdown.
            StopAllCoroutines();
        }

        private IEnumerator CountDown()
        {
            while (true)
            {
                // Clamped at zero. For example, end_time 1000 with server time 990 shows 10
                // seconds, and server time 1005 shows 0 instead of -5.
                int secondsLeft = Mathf.Max(_season.end_time - _serverTime.GetServerTimestamp(), 0);
                timeLeftLabel.text = secondsLeft.ToCronometer();
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}
