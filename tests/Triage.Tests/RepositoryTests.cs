/*
 * Tests the repositories directly against the local database on a fresh data folder. Seeded
 * creates the schema and inserts the reference rows before any repository reads. The repositories
 * are built separately and reach the same database through the data folder, so one BaseRepository
 * setting up the file serves AgeRepository, SignRepository and the others. Links between rows are
 * checked by ExternalId, and order is checked where the wizard depends on it.
 */
using System;
using System.Linq;
using Shared.Common;
using Shared.Common.Enum;
using Shared.Repository;
using Xunit;

namespace Triage.Tests
{
    public class RepositoryTests
    {
        /// <summary>
        /// HOME must point at the new folder before CreateDatabase, and the tables exist before
        /// InsertData fills them.
        /// </summary>
        private static BaseRepository Seeded()
        {
            DataFolder.Fresh();
            var baseRepository = new BaseRepository();
            baseRepository.CreateDatabase();
            baseRepository.InsertData();
            return baseRepository;
        }

        [Fact]
        public void LocalDatabase_IsCreatedSeededAndAnswersTheAppsQueries()
        {
            DataFolder.Fresh();
            // A repository collected before any query leaves no file behind.
            new Action(() => new BaseRepository().DeleteDatabase())();
            // Forcing a collection and running finalizers makes any cleanup of the discarded
            // repository happen now. DatabaseExists below then sees the folder as it is actually
            // left, with no file.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            var baseRepository = new BaseRepository();
            Assert.False(baseRepository.DatabaseExists());
            baseRepository.CreateDatabase();
            baseRepository.InsertData();
            Assert.True(baseRepository.DatabaseExists());

            var ages = new AgeRepository().Get();
            // Names come back as stored: the younger child group keeps the escaped &lt;, which the
            // wizard's age list shows as <3.
            Assert.Equal(new[] { "Adult Male", "Adult Female", "Older Child 3-12 years", "Younger Child &lt;3 years" }, ages.Select(a => a.Name));
            var signTypes = new SignTypeRepository();
            // Sign types are looked up by OrderIndex; 20 gives Very Urgent, and 10 is used below
            // as the emergency list.
            Assert.Equal("Very Urgent", signTypes.GetByOrderIndex(20).Name);
            Assert.Equal(60, signTypes.GetByExternalId(3).QueueTime);
            Assert.Equal(3, new VitalSignScoreRepository().GetByExternalId(4).Score);
            var respirationRate = new VitalSignTypeRepository().GetByExternalId(2);
            Assert.Equal("RR", respirationRate.Abbreviation);
            // Adult male respiration rate has five bands, each a VitalSign row linked to both the
            // age and the vital sign type.
            Assert.Equal(5, new VitalSignRepository().GetByAgeAndVitalSignType(ages[0], respirationRate).Count);
            var signs = new SignRepository();
            Assert.Contains(signs.GetByAgeBySignType(ages[0], signTypes.GetByOrderIndex(10)), s => s.Name == "Cardiac arrest");

            // Update, Get and Delete all work through added.Id after Insert. The last check looks
            // for ExternalId 9990, which no seeded sign uses, so it passes only if the delete
            // worked.
            var added = new Sign(9990, 1, "Added", null, 990);
            signs.Insert(added);
            added.Name = "Changed";
            signs.Update(added);
            Assert.Equal("Changed", signs.Get(added.Id).Name);
            signs.Delete(added);
            Assert.DoesNotContain(signs.Get(), s => s.ExternalId == 9990);

            // The delete removes the file, and the same object can create and seed it again.
            baseRepository.DeleteDatabase();
            Assert.False(baseRepository.DatabaseExists());

            // The same repository sets it up again in a new file.
            baseRepository.CreateDatabase();
            baseRepository.InsertData();
            // Four ages after reseeding show the new file holds one set of reference rows.
            Assert.Equal(4, new AgeRepository().Get().Count);
        }

        [Fact]
        public void SignsOfAnAge_FollowTheAgeLinksAndThePregnancyRule()
        {
            Seeded();
            var ages = new AgeRepository().Get();
            var signTypes = new SignTypeRepository();
            var signs = new SignRepository();
            // For the lists at OrderIndex 20 and 30, the adult female gets the male's signs plus
            // exactly two whose names start with Pregnancy. Every returned sign belongs to the
            // requested type.
            foreach (var orderIndex in new[] { 20, 30 })
            {
                var type = signTypes.GetByOrderIndex(orderIndex);
                var male = signs.GetByAgeBySignType(ages[0], type);
                var female = signs.GetByAgeBySignType(ages[1], type);
                Assert.DoesNotContain(male, s => s.Name.ToLower().Contains("pregnancy"));
                Assert.Equal(2, female.Count(s => s.Name.StartsWith("Pregnancy")));
                Assert.Equal(male.Count + 2, female.Count);
                Assert.All(female, s => Assert.Equal(type.ExternalId, s.SignTypeExternalId));
            }

            // Both child groups share their signs, and none of the adults'.
            var emergency = signTypes.GetByOrderIndex(10);
            var olderChild = signs.GetByAgeBySignType(ages[2], emergency).Select(s => s.ExternalId).ToList();
            Assert.Equal(olderChild, signs.GetByAgeBySignType(ages[3], emergency).Select(s => s.ExternalId));
            Assert.Empty(olderChild.Intersect(signs.GetByAgeBySignType(ages[0], emergency).Select(s => s.ExternalId)));
            // Trauma is read into the enum; the seeded sign with ExternalId 30 loads as
            // Trauma.Has.
            Assert.Equal(Trauma.Has, signs.Get().Single(s => s.ExternalId == 30).Trauma);
        }

        [Fact]
        public void VitalSigns_FollowTheAgeLinksAndComeInDisplayOrder()
        {
            Seeded();
            var ages = new AgeRepository().Get();
            var types = new VitalSignTypeRepository().Get();
            // Types come back in the order the wizard asks them, from Mobility through Overview.
            Assert.Equal(new[] { "Mobility", "RR", "HR", "SBP", "DBP", "Temp", "AVPU", "Trauma", "Overview" }, types.Select(t => t.Abbreviation));
            var vitalSigns = new VitalSignRepository();
            var systolic = types.Single(t => t.Abbreviation == "SBP");
            Assert.Equal(5, vitalSigns.GetByAgeAndVitalSignType(ages[1], systolic).Count);
            // Children have no systolic bands, and the wizard skips blood pressure for them.
            Assert.Empty(vitalSigns.GetByAgeAndVitalSignType(ages[2], systolic));
            // No VitalSign rows link to the last type, Overview, so it has no bands to score.
            Assert.Empty(vitalSigns.GetByAgeAndVitalSignType(ages[0], types.Last()));

            // The two child groups score the same type against their own bands.
            var heartRate = types.Single(t => t.Abbreviation == "HR");
            // The first band has no minimum, so it takes every value below the next band's
            // minimum. For example, an older child's heart rate of 55 lands in the null band,
            // below 60.
            Assert.Equal(new double?[] { null, 60, 80, 100, 129 }, vitalSigns.GetByAgeAndVitalSignType(ages[2], heartRate).Select(v => v.MeasurementMinValue));
            Assert.Equal(new double?[] { null, 70, 80, 131, 159 }, vitalSigns.GetByAgeAndVitalSignType(ages[3], heartRate).Select(v => v.MeasurementMinValue));

            // Confused is listed last by OrderIndex though its ExternalId is the lowest.
            var avpu = vitalSigns.Get().Where(v => v.VitalSignTypeExternalId == 7 && v.ExternalId < 300).Select(v => v.TextValue);
            // The list follows OrderIndex rather than ExternalId, which is the order the wizard's
            // AVPU list shows.
            Assert.Equal(new[] { "Alert", "Reacts to Voice", "Reacts to Pain", "Unresponsive", "Confused" }, avpu);
        }
    }
}
