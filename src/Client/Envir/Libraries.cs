// Stands in for the client's list of image archives: the archive path of each library file.
using System.Collections.Generic;
using Library;

namespace Client.Envir
{
    /// <summary>
    /// CEnvir's static constructor reads this map once to give every LibraryFile its MirLibrary
    /// file name.
    /// </summary>
    public static class Libraries
    {
        /// <summary>
        /// The paths are relative and use backslashes, as they are stored. A LibraryFile value with
        /// no entry here gets its enum name as its file name in CEnvir's static constructor. The
        /// initializer's indexer form means that if a key appeared twice, the later path would
        /// replace the earlier one without error.
        /// </summary>
        public static Dictionary<LibraryFile, string> LibraryList = new Dictionary<LibraryFile, string>
        {
            [LibraryFile.ArmourOld] = @"Data\Armour\ArmourOld.Zl",
            [LibraryFile.ArrowQ] = @"Data\ArrowQ.Zl",
            [LibraryFile.CNewUI000] = @"Data\CNewUI000.Zl",
            [LibraryFile.ChrSel] = @"Data\ChrSel.Zl",
            [LibraryFile.CommonText] = @"Data\CommonText.Zl",
            [LibraryFile.CustomUI2] = @"Data\CustomUI2.Zl",
            [LibraryFile.DXC] = @"Data\DXC.Zl",
            [LibraryFile.DxFlowerList] = @"Data\DxFlowerList.Zl",
            [LibraryFile.DxItemIcon] = @"Data\DxItemIcon.Zl",
            [LibraryFile.Equip] = @"Data\Equip.Zl",
            [LibraryFile.ExItemImages] = @"Data\ExItemImages.Zl",
            [LibraryFile.Game] = @"Data\Game.Zl",
            [LibraryFile.GameInter] = @"Data\GameInter.Zl",
            [LibraryFile.GameInter1] = @"Data\GameInter1.Zl",
            [LibraryFile.Horse] = @"Data\Mount\Horse.Zl",
            [LibraryFile.Interface] = @"Data\Interface.Zl",
            [LibraryFile.Interface1] = @"Data\Interface1.Zl",
            [LibraryFile.Interface2] = @"Data\Interface2.Zl",
            [LibraryFile.Interface3] = @"Data\Interface3.Zl",
            [LibraryFile.ItemInfo] = @"Data\ItemInfo.Zl",
            [LibraryFile.ItemOwnIcon] = @"Data\ItemOwnIcon.Zl",
            [LibraryFile.MapAtt] = @"Data\MapAtt.Zl",
            [LibraryFile.Monster] = @"Data\Monster\Monster.Zl",
            [LibraryFile.Monster12] = @"Data\Monster\Monster12.Zl",
            [LibraryFile.Monster14] = @"Data\Monster\Monster14.Zl",
            [LibraryFile.Monster8] = @"Data\Monster\Monster8.Zl",
            [LibraryFile.Mounts] = @"Data\Mount\Mounts.Zl",
            [LibraryFile.NewInterface] = @"Data\NewInterface.Zl",
            [LibraryFile.PetTail] = @"Data\Monster\PetTail.Zl",
            [LibraryFile.Prguse] = @"Data\Prguse.Zl",
            [LibraryFile.ProgUse] = @"Data\ProgUse.Zl",
            [LibraryFile.ProgramUseItems] = @"Data\ProgramUseItems.Zl",
            [LibraryFile.UI3] = @"Data\UI3.Zl",
            [LibraryFile.VIP] = @"Data\VIP.Zl",
        };
    }
}
