/*
 * Defines a selectable compressor family entry: its index, name, category type, family kind and
 * set index, with selection flags and a method for changing selection.
 */
using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    public interface IFamilyViewModel
    {
        int Index { get; set; }
        string Name { get; set; }
        CategoryType CategoryType { get; set; }
        FamilyKind FamilyKind { get; set; }
        int SetIndex { get; set; }

        bool IsSelected { get; set; }
        bool IsUniqueSelection { get; set; }

        void UpdateIsSelected(bool isSelected);
    }
}
