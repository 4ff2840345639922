/*
 * Decides which scroll controllers may drive a panel at once, keeping the current holders in one
 * list. A controller asks for control before moving the panel and releases it when it is done. A
 * newcomer joins the current holders when the compatibility rules allow it. Otherwise it replaces
 * all of them, unless some holder has a smaller Priority value.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talmenix.Uno.Lib
{
    public class ScrollContrllerManager
    {
        private List<IScrollController> _curControllers = new List<IScrollController>();
        public readonly List<CompatibleRule> CompatibleRules = new List<CompatibleRule>();

        public int CurrentControllerCount => _curControllers.Count;

        public bool IsInCharge(IScrollController controller)
        {
            return _curControllers.IndexOf(controller) >= 0;
        }

        /// <summary>
        /// Returns true at once if the caller already holds control. On a conflict the smaller
        /// Priority value wins, and an equal value lets the caller take over. For example, while
        /// the mouse controller (0) holds control, the glide controller (100) is refused, but if
        /// the glide controller holds it, a drag clears it.
        /// </summary>
        public bool TryTakeControll(IScrollController controller)
        {
            ULog.Info("start", controller.GetType().Name);

            if (IsInCharge(controller))
            {
                return true;
            }

            if (!IsCompatibleWithCurrent(controller))
            {
                foreach (var v in _curControllers)
                {
                    // 优先级低
                    if (v.Priority < controller.Priority)
                    {
                        return false;
                    }
                }

                _curControllers.Clear();
            }


            _curControllers.Add(controller);

            return true;
        }

        public void EndControll(IScrollController controller)
        {
            ULog.Info("end", controller.GetType().Name);
            // Removing a controller that holds no control does nothing.
            _curControllers.Remove(controller);
        }

        private bool IsCompatibleWithCurrent(IScrollController controller)
        {
            if (_curControllers.Count <= 0)
            {
                return true;
            }

            // Types are compared exactly, so a subclass does not match a rule that names its base
            // class.
            var cType = controller.GetType();

            // 找到能与 调用者 兼容的 规则
            var rules = CompatibleRules.Where(j => j.one == cType || j.other == cType);
            if (!rules.Any()) // 没有规则, 不兼容
            {
                return false;
            }

            foreach (var v in _curControllers)
            {
                var tarType = v.GetType();
                // One of the caller's rules must also name the holder's type.
                var isCompatible = rules.Any(j => j.one == tarType || j.other == tarType);
                if (!isCompatible)
                {
                    return false;
                }
            }

            return true;
        }


        public class CompatibleRule
        {
            public System.Type one, other;
        }
    }
}
