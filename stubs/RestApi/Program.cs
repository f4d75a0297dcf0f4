// Stand-in for the app's REST API server (https://api.example/api/ in Shared.Helper.Request),
// which can't be had here. It listens on loopback only and serves just the routes the
// repositories call: the six reference-data lists, from data it seeds with the project's own
// BaseRepository into a data folder of its own, and Result/Insert, which keeps each posted result.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Shared.Common;
using Shared.Repository;

namespace Stubs.RestApi
{
    public class RestApiServer
    {
        public WebApplication App { get; }

        /// <summary>
        /// The results posted to Result/Insert, in the order they came.
        /// </summary>
        public List<Result> Results { get; } = new List<Result>();

        /// <summary>
        /// Seeds a fresh reference database in dataFolder (its Documents folder is where
        /// BaseRepository keeps the file) and reads it back once; the routes answer from that.
        /// </summary>
        public RestApiServer(string url, string dataFolder)
        {
            Directory.CreateDirectory(Path.Combine(dataFolder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", dataFolder);
            var baseRepository = new BaseRepository();
            baseRepository.DeleteDatabase();
            baseRepository.CreateDatabase();
            baseRepository.InsertData();

            var ages = new AgeRepository().Get();
            var signTypes = new SignTypeRepository().Get();
            var signs = new SignRepository().Get();
            var vitalSignTypes = new VitalSignTypeRepository().Get();
            var vitalSignScores = new VitalSignScoreRepository().Get();
            var vitalSigns = new VitalSignRepository().Get();

            App = WebApplication.Create();
            App.Urls.Add(url);
            App.MapGet("/api/get_age_data", () => ages);
            App.MapGet("/api/get_sign_type_data", () => signTypes);
            App.MapGet("/api/get_sign_data", () => signs);
            App.MapGet("/api/get_vital_sign_type_data", () => vitalSignTypes);
            App.MapGet("/api/get_sign_score_data", () => vitalSignScores);
            App.MapGet("/api/get_vital_sign_data", () => vitalSigns);
            App.MapPost("/api/Result/Insert", async (HttpRequest request) =>
            {
                // Newtonsoft reads it, as it wrote it: VitalSignMeasurementValue has no empty
                // constructor.
                var result = JsonConvert.DeserializeObject<Result>(await new StreamReader(request.Body).ReadToEndAsync());
                lock (Results)
                {
                    Results.Add(result);
                }
                return true;
            });
        }

        /// <summary>
        /// Usage: RestApi [url] (default http://127.0.0.1:5080).
        /// </summary>
        public static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
            new RestApiServer(url, Path.Combine(Path.GetTempPath(), "triage-rest-api")).App.Run();
        }
    }
}
