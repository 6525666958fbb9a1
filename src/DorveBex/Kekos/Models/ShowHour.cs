/*
 * Writes the local time as 24-hour HH:mm into the attached text component, refreshing it every
 * minute.
 */
using System;
using TMPro;
using UnityEngine;

namespace DorveBex.Kekos.Models
{
    [RequireComponent(typeof(TMP_Text))]
    public class ShowHour : MonoBehaviour
    {
        private TMP_Text _glassesText;
        
        void Start()
        {
            _glassesText = GetComponent<TMP_Text>();
            // The first call runs immediately; later updates follow Start's timing, not minute
            // boundaries.
            InvokeRepeating("SetHour", 0f, 60f);
        }

        private void SetHour()
        {
            var d = DateTime.Now;            
            // For example, 9:05 AM becomes "09:05".
            _glassesText.text = $"{d.Hour:00}:{d.Minute:00}";
        }
    }
}
