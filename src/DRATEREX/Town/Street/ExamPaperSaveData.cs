/*
 * Save record of an exam paper: the item's data plus its paper index.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class ExamPaperSaveData : ItemSaveData
    {
        public int paperIndex;

        public ExamPaperSaveData(ItemSaveData baseData) : base(baseData)
        {
        }
    }
}
