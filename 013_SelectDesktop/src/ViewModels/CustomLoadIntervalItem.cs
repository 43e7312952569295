/*
 * Holds one custom load interval as a bindable row. Changing DayLoad or NightLoadPercentage raises
 * the normal property-change notification and then StatusUpdated, so an owner can react to either
 * edit. Ambient and the hour values raise nothing. StatusUpdated fires even when SetProperty finds
 * the value unchanged.
 */
using System;
using DevExpress.Mvvm;
using SelectBusiness.Abstract;

namespace SelectDesktop.ViewModels
{
    public class CustomLoadIntervalItem : BindableBase, ICustomLoadInterval
    {
        public event EventHandler StatusUpdated;

        public double Ambient { get; set; }
        public double DayHours { get; set; }
        public double NightHours { get; set; }

        private decimal _dayLoad;
        public decimal DayLoad
        {
            get { return _dayLoad; }
            set
            {
                SetProperty(ref _dayLoad, value, "DayLoad");
                RaiseStatusUpdated();
            }
        }

        private decimal _nightLoadPercentage;
        public decimal NightLoadPercentage
        {
            get { return _nightLoadPercentage; }
            set
            {
                SetProperty(ref _nightLoadPercentage, value, "NightLoadPercentage");
                RaiseStatusUpdated();
            }
        }

        public CustomLoadIntervalItem(double ambient, double dayHours, double nightHours, decimal dayLoad, decimal nightLoadPercentage)
        {
            Ambient = ambient;
            DayHours = dayHours;
            NightHours = nightHours;
            // Backing fields are assigned directly so construction raises no change or
            // StatusUpdated events.
            _dayLoad = dayLoad;
            _nightLoadPercentage = nightLoadPercentage;
        }

        private void RaiseStatusUpdated()
        {
            if (StatusUpdated != null)
            {
                StatusUpdated(this, EventArgs.Empty);
            }
        }
    }
}
