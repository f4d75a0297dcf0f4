using System;

namespace Shared.Common.Enum
{
    /// <summary>
    /// Values step by ten; Sign_Urgent_Diabetic at 35 sits between Sign_Urgent and Measurements.
    /// </summary>
    public enum WizardScreens
    {
        Age = 00,
        Sign_Emergency = 10,
        Sign_VeryUrgent = 20,
        Sign_Urgent = 30,
        Sign_Urgent_Diabetic = 35,
        Measurements = 40,
        AdditionalInvestigations = 50,
        TEWS = 60
    }
}
