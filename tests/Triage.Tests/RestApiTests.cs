/*
 * Runs the REST API test server in-process and checks that the repositories' server methods
 * download reference data and upload results over HTTP. StartServer binds to port 0, reads back
 * the address actually bound and sets TRIAGE_API_URL, which the repositories' requests use. Each
 * test therefore talks to its own server on a fresh data folder. Disposing App stops the server at
 * the end of each test.
 */
using System;
using System.Linq;
using System.Net;
using Microsoft.Extensions.Hosting;
using Shared.Common;
using Shared.Common.Enum;
using Shared.Common.Helper;
using Shared.Repository;
using Stubs.RestApi;
using Xunit;

namespace Triage.Tests
{
    public class RestApiTests
    {
        /// <summary>
        /// Starts the REST API stand-in on a free loopback port and points Request at it.
        /// </summary>
        private static RestApiServer StartServer()
        {
            // With port 0 the OS picks a free port; the real address is known only after Start,
            // which is why Urls is read afterwards.
            var server = new RestApiServer("http://127.0.0.1:0", DataFolder.Fresh());
            server.App.Start();
            Environment.SetEnvironmentVariable("TRIAGE_API_URL", server.App.Urls.First() + "/api/");
            return server;
        }

        [Fact]
        public void Downloads_ReturnTheReferenceData()
        {
            using var app = StartServer().App;
            // Ages arrive in OrderIndex order, 10 to 40, matching the four local age rows.
            Assert.Equal(new[] { 10, 20, 30, 40 }, new AgeRepository().GetAgesFromServer().Select(a => a.OrderIndex));
            Assert.Equal("Very Urgent", new SignTypeRepository().GetSignTypesFromServer()[1].Name);
            var signs = new SignRepository().GetSignsFromServer();
            // Signs 10, 30 and 140 carry the three Trauma values, so all of them come through the
            // download intact.
            Assert.Equal(new[] { Trauma.Hasnt, Trauma.Has, Trauma.Mixed }, signs.Where(s => new[] { 10, 30, 140 }.Contains(s.ExternalId)).Select(s => s.Trauma));
            Assert.Equal((int)VitalSignInputType.Overview, new VitalSignTypeRepository().GetVitalSignTypesFromServer().Last().InputType);
            Assert.Equal(new[] { 0, 1, 2, 3 }, new VitalSignScoreRepository().GetVitalSignScoresFromServer().Select(s => s.Score));
            var heartRateBand = new VitalSignRepository().GetVitalSignsFromServer().Single(v => v.ExternalId == 110);
            Assert.Equal(51.0, heartRateBand.MeasurementMinValue);
            // A numeric band carries a minimum and no text value.
            Assert.Null(heartRateBand.TextValue);
        }

        [Fact]
        public void Upload_IsAnsweredTrueAndStored()
        {
            var server = StartServer();
            using var app = server.App;
            var result = new Result { Age = "Adult Male", Sign = "Chest pain", SignType = "Very Urgent", StartDateTime = new DateTime(2026, 12, 1, 9, 30, 0) };
            result.VitalSignMeasurementValues.Add(new VitalSignMeasurementValue(3, "HR", "75", "/ min"));

            // SaveToServer returns the server's answer, and server.Results holds what the server
            // received, so both the reply and the stored copy are checked.
            Assert.True(new ResultRepository().SaveToServer(result));
            var stored = Assert.Single(server.Results);
            Assert.Equal("Chest pain", stored.Sign);
            // The stored StartDateTime must equal the sent one, time of day included.
            Assert.Equal(result.StartDateTime, stored.StartDateTime);
            Assert.Equal("HR", Assert.Single(stored.VitalSignMeasurementValues).Abbreviation);
        }

        [Fact]
        public void WithNothingListening_TheCallFailsWithAWebException()
        {
            // Nothing listens on loopback port 9 here, so the request fails and the WebException
            // reaches the caller.
            Environment.SetEnvironmentVariable("TRIAGE_API_URL", "http://127.0.0.1:9/api/");
            Assert.Throws<WebException>(() => new AgeRepository().GetAgesFromServer());
        }
    }
}
