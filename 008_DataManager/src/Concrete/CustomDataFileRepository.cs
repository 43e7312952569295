/*
 * Keeps three lists in memory: custom families, custom tables and custom loads. Each is read from
 * its own file when the repository is built. Reads filter the whole list by user id. Each create,
 * update and delete changes one list and then rewrites that list's entire file through
 * DesktopDataFile, so one file holds the entries of every user. An update removes the entry by ID
 * and appends the new one, which moves it to the end of its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace DataManager.Concrete
{
    /// <summary>
    /// The desktop's custom families, tables and loads: held in memory, written to their files
    /// by each change and by the Save methods.
    /// </summary>
    public class CustomDataFileRepository : ICustomDataRepository
    {
        private const string FamiliesFile = "customfamilies.dat";
        private const string TablesFile = "customtables.dat";
        private const string LoadsFile = "customloads.dat";

        /// <summary>
        /// These initializers read the files once per instance. A missing file starts an empty
        /// list, and a file that fails to deserialize throws out of the constructor.
        /// </summary>
        private readonly List<CustomFamilyModel> _families = DesktopDataFile.Read(FamiliesFile, new List<CustomFamilyModel>());
        private readonly List<CustomTableModel> _tables = DesktopDataFile.Read(TablesFile, new List<CustomTableModel>());
        private readonly List<CustomLoadsModel> _loads = DesktopDataFile.Read(LoadsFile, new List<CustomLoadsModel>());

        #region Family Methods

        public int CustomFamilyCountForUser(Guid userId)
        {
            // Counts in memory; no file is read here.
            return _families.Count(f => f.UserId == userId);
        }

        public bool CustomFamilyNameExistsForUser(Guid userId, string name)
        {
            // Names are compared with string ==, which is exact and case-sensitive.
            return _families.Any(f => f.UserId == userId && f.Name == name);
        }

        public CustomFamilyModel GetCustomFamily(Guid userId, Guid customFamilyId)
        {
            // Returns null when the ID exists but belongs to a different user.
            return _families.FirstOrDefault(f => f.UserId == userId && f.ID == customFamilyId);
        }

        public List<CustomFamilyModel> GetCustomFamiliesForUser(Guid userId)
        {
            // ToList builds a new list, so adding to or removing from the result does not change
            // _families.
            return _families.Where(f => f.UserId == userId).ToList();
        }

        public void CreateCustomFamily(CustomFamilyModel customFamily)
        {
            _families.Add(customFamily);
            SaveCustomFamilies();
        }

        public void UpdateCustomFamily(CustomFamilyModel customFamily)
        {
            // Removal matches the ID alone, not the user. CreateCustomFamily then appends the
            // entry and saves. If no entry has that ID, the update behaves like a create.
            _families.RemoveAll(f => f.ID == customFamily.ID);
            CreateCustomFamily(customFamily);
        }

        public void DeleteCustomFamily(Guid userId, Guid customFamilyId)
        {
            // The file is rewritten even when nothing matched and nothing was removed.
            _families.RemoveAll(f => f.UserId == userId && f.ID == customFamilyId);
            SaveCustomFamilies();
        }

        public void SaveCustomFamilies()
        {
            DesktopDataFile.Write(FamiliesFile, _families);
        }

        #endregion

        #region Table Methods

        public int CustomTableCountForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // Counts only the tables with matching units and condensing-unit flag, through the
            // filtered overload.
            return GetCustomTablesForUser(userId, units, isCondensingUnitTable).Count;
        }

        public bool CustomTableNameExistsForUser(Guid userId, string name, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // Uniqueness is checked only within one units and condensing-unit group, so the same
            // name may already exist in another group.
            return GetCustomTablesForUser(userId, units, isCondensingUnitTable).Any(t => t.Name == name);
        }

        public CustomTableModel GetCustomTable(Guid userId, Guid customTableId)
        {
            // Null when the table belongs to another user or does not exist.
            return _tables.FirstOrDefault(t => t.UserId == userId && t.ID == customTableId);
        }

        public List<CustomTableModel> GetCustomTablesForUser(Guid userId)
        {
            return _tables.Where(t => t.UserId == userId).ToList();
        }

        public List<CustomTableModel> GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            // All three conditions must hold. Tables of the same user with other units or the
            // other flag are left out.
            return _tables.Where(t => t.UserId == userId && t.Units == units && t.IsCondensingUnitTable == isCondensingUnitTable).ToList();
        }

        public void CreateCustomTable(CustomTableModel customTable)
        {
            _tables.Add(customTable);
            SaveCustomTables();
        }

        public void UpdateCustomTable(CustomTableModel customTable)
        {
            // Same pattern as families: remove by ID regardless of user, then append and save.
            _tables.RemoveAll(t => t.ID == customTable.ID);
            CreateCustomTable(customTable);
        }

        public void DeleteCustomTable(Guid userId, Guid customTableId)
        {
            _tables.RemoveAll(t => t.UserId == userId && t.ID == customTableId);
            // Removes only entries owned by this user, so a matching ID under another user
            // survives.
            SaveCustomTables();
        }

        public void SaveCustomTables()
        {
            DesktopDataFile.Write(TablesFile, _tables);
        }

        #endregion

        #region Custom Loads Methods

        public CustomLoadsModel GetCustomLoadsForLocation(Guid userId, string location)
        {
            // If several loads share this user and location, the first one in list order is
            // returned, which after an update is the oldest.
            return _loads.FirstOrDefault(l => l.UserId == userId && l.Location == location);
        }

        public void CreateCustomLoads(CustomLoadsModel customLoads)
        {
            _loads.Add(customLoads);
            SaveCustomLoads();
        }

        public void UpdateCustomLoads(CustomLoadsModel customLoads)
        {
            // Removing by ID and then appending leaves one entry per ID, provided the list had at
            // most one before.
            _loads.RemoveAll(l => l.ID == customLoads.ID);
            CreateCustomLoads(customLoads);
        }

        public void DeleteCustomLoadsForLocation(Guid userId, string location)
        {
            // Deletes every load for this user and location, not only the first match.
            _loads.RemoveAll(l => l.UserId == userId && l.Location == location);
            SaveCustomLoads();
        }

        public void SaveCustomLoads()
        {
            // Rewrites the whole loads file, including other users' entries, from the in-memory
            // list.
            DesktopDataFile.Write(LoadsFile, _loads);
        }

        #endregion
    }
}
