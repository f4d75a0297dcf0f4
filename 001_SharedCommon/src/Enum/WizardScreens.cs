using System;

namespace Shared.Common.Enum
{
    /// <summary>
    /// Values step by ten; Diabetic at 35 sits between UrgentSigns and Measurements.
    /// </summary>
    public enum WizardScreens
    {
        Ages = 00,
        EmergencySigns = 10,
        VeryUrgentSigns = 20,
        UrgentSigns = 30,
        Diabetic = 35,
        Measurements = 40,
        AdditionalInvestigations = 50,
        TEWS = 60
    }
}
