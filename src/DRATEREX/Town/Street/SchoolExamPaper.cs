/*
 * Shows a blank exam paper that turns into one randomly chosen written paper the first time a pen
 * writes on it, and keeps that choice in save data. paperIndex is the shared state: -1 means
 * blank, and any other value is an index into papersSVG. WritePaperByPen, ApplySaveData and Reset
 * all set it, and SetPaperSVG turns it into the shown graphic.
 */
using System;
using DG.Tweening;
using UnityEngine;
using ZenvoRix;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class SchoolExamPaper : ItemDraggable
    {
        [SerializeField] private DPRaycastReceiver mRaycastReceiver;

        [SerializeField] private SVGImporter.SVGAsset originalPapersSVG;
        [SerializeField] private SVGImporter.SVGAsset[] papersSVG;
        [SerializeField] private SVGImporter.SVGRenderer currentSVGRender;

        //System
        private int paperIndex = -1;


        public override void Initialize()
        {
            base.Initialize();

            currentSVGRender.vectorGraphics = originalPapersSVG;
        }

        public void WritePaperByPen()
        {
            // Only the first write picks a paper. Later pen hovers leave the chosen one in place
            // until Reset sets the index back to -1.
            if (paperIndex < 0)
            {
                // Random.Range with ints excludes the upper bound, so with 3 papers the index is
                // 0, 1 or 2.
                int randomIndex = UnityEngine.Random.Range(0, papersSVG.Length);
                SetPaperSVG(randomIndex);
                paperIndex = randomIndex;
            }
        }

        public override void Reset()
        {
            base.Reset();

            currentSVGRender.vectorGraphics = originalPapersSVG;

            paperIndex = -1;
        }

        public override void ApplySaveData(SaveData data)
        {
            base.ApplySaveData(data);

            ExamPaperSaveData examPaperSaveData = data as ExamPaperSaveData;

            // Data of another type leaves the current paper and index as they are.
            if (examPaperSaveData == null)
            {
                return;
            }

            paperIndex = examPaperSaveData.paperIndex;
            // A saved -1 shows the blank paper again.
            SetPaperSVG(paperIndex);
        }

        public override SaveData GetSaveData()
        {
            ExamPaperSaveData examPaperSaveData = new ExamPaperSaveData((ItemSaveData)base.GetSaveData());
            examPaperSaveData.paperIndex = paperIndex;

            return examPaperSaveData;
        }

        private void SetPaperSVG(int index)
        {
            if (index <= -1)
            {
                currentSVGRender.vectorGraphics = originalPapersSVG;
                return;
            }

            currentSVGRender.vectorGraphics = papersSVG[index];
        }
    }
}
