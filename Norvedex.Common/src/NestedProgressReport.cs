/*
 * Tracks overall progress through nested sections of work and records how long each section took.
 * BeginSection saves the portion, progress, work counters and description on parallel stacks, then
 * narrows the portion to the new section's share. EndSection pops these values back and credits
 * the section's full portion, while SetWork and Tick count units inside the current section. Begin
 * must run first because it seeds the section stack that BeginSection peeks, and every
 * BeginSection needs a matching EndSection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Norvedex.Common 
{
    public class NestedProgressReport
    {
        /// <summary>
        /// This stack and the four other stacks of saved state are pushed together in BeginSection
        /// and popped together in EndSection, so their depths stay in step only while the calls
        /// pair up.
        /// </summary>
        Stack<float> _currentPortions = new Stack<float>();
        float _currentPortion = 1f;  // how much of the current level is represented by the current block
        Stack<float> _currentProgresses = new Stack<float>();  // situation as previous levels
        float _currentProgress = 0f; // situation as normalized to current level

        int _currentAmount = 1;	// of work here
        int _currentWork = 0;	// of work here
        Stack<int> _currentWorks = new Stack<int>();
        Stack<int> _currentAmounts = new Stack<int>();
        Stack<string> _descriptions = new Stack<string>();
        string _currentDescription = null;

        //report
        public ProgressReport.Status Status;
        public string FailureMessage;

        public void Begin()
        {
            _sectionInfoRoot = new SectionInfo("root", 1, Interop.Win32.QueryPerformanceCounter());
            _sectionInfoStack.Push(_sectionInfoRoot);
            _currentDescription = "";
        }

        public void End()
        {
            _sectionInfoRoot.End = Interop.Win32.QueryPerformanceCounter();
        }

        SectionInfo _sectionInfoRoot;
        Stack<SectionInfo> _sectionInfoStack = new Stack<SectionInfo>();

        /// <summary>
        /// Each nesting level indents by two spaces. The actual value is the section's elapsed
        /// counter ticks divided by its parent's: 250 of 1000 gives 0.25, to compare with the
        /// guessed portion. A parent with zero elapsed time prints #div0.
        /// </summary>
        void GenerateTimingReport_recurse(StringBuilder sb, int nestlevel, SectionInfo si, long sectionTime)
        {
            long elapsed = si.End - si.Start;
            sb.Append(new string(' ', nestlevel));
            sb.Append(new string(' ', nestlevel));
            if (sectionTime == 0)
                sb.AppendFormat("{0} [time:{1}] [guessed:{2}] [actual:{3}]\n", si.Description, elapsed, si.GuessedPortion, "#div0");
            else
                sb.AppendFormat("{0} [time:{1}] [guessed:{2}] [actual:{3}]\n", si.Description, elapsed, si.GuessedPortion, ((float)elapsed / sectionTime));

            foreach (SectionInfo child in si.Children)
                GenerateTimingReport_recurse(sb, nestlevel + 1, child, elapsed);
        }

        public string GenerateTimingReport()
        {
            StringBuilder sb = new StringBuilder();
            foreach (SectionInfo child in _sectionInfoRoot.Children)
                GenerateTimingReport_recurse(sb, 0, child, (_sectionInfoRoot.End - _sectionInfoRoot.Start));
            return sb.ToString();
        }
        class SectionInfo
        {
            public SectionInfo(string description, float guessedPortion, long timestamp)
            {
                Start = timestamp;
                Description = description;
                GuessedPortion = guessedPortion;
            }

            public float GuessedPortion;
            public long Start, End;
            public string Description;
            public List<SectionInfo> Children = new List<SectionInfo>();
        }
        public void BeginSection(float portion, string description)
        {
            SectionInfo newSection = new SectionInfo(description, portion, Interop.Win32.QueryPerformanceCounter());
            _sectionInfoStack.Peek().Children.Add(newSection);
            _sectionInfoStack.Push(newSection);

            _currentPortions.Push(_currentPortion);
            _currentProgresses.Push(_currentProgress);
            _currentWorks.Push(_currentWork);
            _currentAmounts.Push(_currentAmount);

            // Portions multiply down the levels: a 0.5 section inside another 0.5 section covers
            // 0.25 of the whole.
            _currentPortion *= portion;

            _descriptions.Push(_currentDescription);
            _currentDescription = description;

            // -1 marks that no work amount is set, so Progress counts only completed subsections
            // until SetWork is called.
            _currentAmount = -1;
        }

        public void EndSection()
        {
            // Progress made inside the section is discarded and replaced by the section's whole
            // portion, so ending a section credits all of it, whatever work was ticked.
            _currentProgress = _currentProgresses.Pop();
            _currentProgress += _currentPortion;
            _currentPortion = _currentPortions.Pop();

            _currentWork = _currentWorks.Pop();
            _currentAmount = _currentAmounts.Pop();
            SectionInfo si = _sectionInfoStack.Pop();
            si.End = Interop.Win32.QueryPerformanceCounter();
            _currentDescription = _descriptions.Pop();
        }

        public void SetWork(int amount)
        {
            _currentWork = 0;
            // Zero or negative amounts become 1, so Progress never divides by zero.
            _currentAmount = amount > 0 ? amount : 1;
        }

        public float Progress
        {
            get
            {
                // Example: inside a 0.5 section after SetWork(4) and two Ticks, Progress is 0 +
                // 2/4 * 0.5 = 0.25. Ticks beyond the amount are capped, so the section never
                // passes its share.
                if (_currentAmount == -1)
                    return Math.Min(1f, _currentProgress);
                else
                    return Math.Min(1f, _currentProgress + Math.Min(_currentWork, _currentAmount) / (float)_currentAmount * _currentPortion);
            }
        }

        public string Description { 
            get
            { return _currentDescription; } 
        }

        public int WorkMax { 
            get
            { return _currentAmount; } 
        }
       
        public int WorkCurrent
        { 
            get
            { return _currentWork; } 
        }

        /// <summary>
        /// Advances progress by f times the current portion and adds an anonymous node to the
        /// timing tree.
        /// </summary>
        public void Tick(float f)
        {
            BeginSection(f, "anonymous section");
            EndSection();
        }
       
        public void Tick()
        {
            _currentWork++;
        }
    }
}
