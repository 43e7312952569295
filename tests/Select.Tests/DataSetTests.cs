/*
 * Tests the data set shipped in the test output's Data/CUSTOMER folder by loading it with
 * SelectReader into a DataStore, then checking counts, version text and each file's status. The
 * other tests first copy every file to a new temporary folder and overwrite some bytes of one file
 * with LoadPatched. They then load that copy and check how the store flags the change.
 * LoadWithHeaderVersion writes the given short as the first two bytes of header5.DWM, in the
 * machine's byte order.
 */
using System;
using System.IO;
using System.Linq;
using FileReader;
using FileReader.Concrete;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests
{
    public class DataSetTests
    {
        /// <summary>
        /// The trailing separator matters because file paths here are built by plain concatenation
        /// with a file name, as in folder + fileName.
        /// </summary>
        static readonly string DataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CUSTOMER") + Path.DirectorySeparatorChar;

        [Fact]
        public void ShippedDataSetLoadsWithTheReader()
        {
            var store = new DataStore();

            Assert.True(new SelectReader(DataPath).LoadData(store));

            // The names are sorted so that the check does not depend on the order in which the
            // reader fills the store.
            Assert.Equal(new[] { "R134a", "R404A" }, store.Refrigerants.Values.Select(r => r.name).OrderBy(n => n));
            Assert.Equal(6, store.Compressors.Count);
            Assert.All(store.Compressors.Values, c => Assert.NotEmpty(c.data.envelopeList));
            Assert.Equal(3, store.CondensingUnits.Count);
            Assert.Equal(2, store.DayNightRecords.Count);
            Assert.NotEmpty(store.Compressors[1].ElectricalData);
            Assert.Equal("8.50 / 12", store.VersionInfo.DataFullVersionInfo);
            Assert.NotEmpty(store.VersionInfo.DataFileStatus);
            Assert.All(store.VersionInfo.DataFileStatus, s => Assert.Equal("OK", s.Value));
            Assert.False(store.VersionInfo.IsInvalidKey);
        }

        // the shipped data set, loaded from a copy whose header names another data version
        static DataStore LoadWithHeaderVersion(short version) => LoadPatched("header5.DWM", 0, BitConverter.GetBytes(version));

        // the shipped data set, loaded from a copy with some bytes of one file replaced
        static DataStore LoadPatched(string fileName, int offset, byte[] bytes)
        {
            // A new Guid-named folder gives each call its own copy, so a patched file never
            // changes the shipped data or another test's copy.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            try
            {
                foreach (string file in Directory.GetFiles(DataPath))
                    File.Copy(file, folder + Path.GetFileName(file));
                byte[] content = File.ReadAllBytes(folder + fileName);
                // CopyTo throws if offset plus the patch length runs past the end of the file, so
                // a patch can only replace bytes, never append them.
                bytes.CopyTo(content, offset);
                File.WriteAllBytes(folder + fileName, content);
                var store = new DataStore();

                Assert.True(new SelectReader(folder).LoadData(store));
                return store;
            }
            finally
            {
                // Runs even when the load or its assertion throws, removing the copy and
                // everything in it.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EnvelopeUnitsOfAPerformanceRecordReachItsEnvelopes()
        {
            // the first performance record's first envelope unit byte: 2 is Fahrenheit
            var store = LoadPatched("crate5.DWM", 478 + 440, new byte[] { 2 });

            // Assert.Single fails unless the compressor has exactly one envelope, and it returns
            // that envelope for the units check.
            Assert.Equal(MeasurementUnits.Imperial, Assert.Single(store.Compressors[1].data.envelopeList).units);
        }

        [Fact]
        public void InternalDataWithoutKeyFileIsFlagged()
        {
            var store = LoadWithHeaderVersion(-850);

            Assert.True(store.VersionInfo.DataFilesRequireKey);
            Assert.True(store.VersionInfo.IsInvalidKey);
            // The predicate overload requires exactly one status entry keyed SelectOEM.key, and
            // that entry's value must be NoKeyFile.
            Assert.Equal("NoKeyFile", Assert.Single(store.VersionInfo.DataFileStatus, s => s.Key == "SelectOEM.key").Value);
            Assert.EndsWith("[INTERNAL]", store.VersionInfo.DataFullVersionInfo);
        }

        [Fact]
        public void DataOfAnotherVersionIsFlagged()
        {
            // Only the header's version bytes differ from the shipped set, so any InvalidVersion
            // status comes from that value alone.
            Assert.Equal("InvalidVersion", LoadWithHeaderVersion(851).VersionInfo.DataFileStatus["header5.DWM"]);
        }
    }
}
