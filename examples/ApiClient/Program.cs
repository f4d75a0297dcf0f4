/*
 * Each repository fetches its own list from the server, and the lists are printed as short samples
 * before the upload. The result takes the first age, the first sign, the sign type whose external
 * id matches that sign's, and the HR type. An empty list or a missing or duplicate HR type
 * therefore throws before anything is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Common;
using Shared.Common.Helper;
using Shared.Repository;

// Downloads the reference data from the REST API that TRIAGE_API_URL points at, then uploads one
// result built from it.
var ages = new AgeRepository().GetAgesFromServer();
var signTypes = new SignTypeRepository().GetSignTypesFromServer();
var signs = new SignRepository().GetSignsFromServer();
var vitalSignTypes = new VitalSignTypeRepository().GetVitalSignTypesFromServer();
var vitalSignScores = new VitalSignScoreRepository().GetVitalSignScoresFromServer();
var vitalSigns = new VitalSignRepository().GetVitalSignsFromServer();

// Prints the count and the first three items, for example "ages: 5 (A, B, C, ...)". The ", ..." is
// written even when there are three items or fewer.
void Print<T>(string name, List<T> items, Func<T, object> text) =>
    Console.WriteLine($"{name}: {items.Count} ({string.Join(", ", items.Take(3).Select(text))}, ...)");

Print("ages", ages, a => a.Name);
Print("sign types", signTypes, t => t.Name);
Print("signs", signs, s => $"{s.Name} [{s.Trauma}]");
Print("vital sign types", vitalSignTypes, t => t.Abbreviation);
Print("vital sign scores", vitalSignScores, s => s.Score);
Print("vital signs", vitalSigns, v => v.TextValue ?? $"{v.MeasurementMinValue}-{v.MeasurementMaxValue}");

var sign = signs.First();
var heartRate = vitalSignTypes.Single(t => t.Abbreviation == "HR");
var result = new Result
{
    ArrivalDateTime = DateTime.Now.AddMinutes(-5),
    StartDateTime = DateTime.Now.AddMinutes(-2),
    EndDateTime = DateTime.Now,
    Age = ages.First().Name,
    Sign = sign.Name,
    SignType = signTypes.Single(t => t.ExternalId == sign.SignTypeExternalId).Name
};
result.VitalSignMeasurementValues.Add(new VitalSignMeasurementValue(heartRate.ExternalId, heartRate.Abbreviation, "75", heartRate.Unit));
Console.WriteLine($"upload: {new ResultRepository().SaveToServer(result)}");
