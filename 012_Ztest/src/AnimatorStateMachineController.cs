using System;
using System.Collections.Generic;
using UnityEngine;

namespace UtilityTools
{
    public enum AnimatorStateMachineType
    {
        OnStateEnter,
        OnStateExit,
        OnStateMove
    }

    /// <summary>
    /// Runs actions when a named state (its full path, e.g. "Base Layer.Idle") of an Animator is entered, exited or
    /// played, through the AnimatorStateMachine behaviours on its controller. Once makes the last added action one-shot.
    /// </summary>
    public class AnimatorStateMachineController
    {
        class Item { public AnimatorStateMachineType type; public int hash; public Action action; public bool once; }
        readonly List<Item> _items = new List<Item>();

        public void Init(Animator animator)
        {
            foreach (var machine in animator.GetBehaviours<AnimatorStateMachine>())
            {
                machine.EnterStateCallback += hash => Fire(AnimatorStateMachineType.OnStateEnter, hash);
                machine.ExitStateCallback += hash => Fire(AnimatorStateMachineType.OnStateExit, hash);
                machine.PlayingStateCallback += hash => Fire(AnimatorStateMachineType.OnStateMove, hash);
            }
        }

        public void AddAction(AnimatorStateMachineType type, string stateName, Action action)
        {
            _items.Add(new Item { type = type, hash = Animator.StringToHash(stateName), action = action });
        }

        public void Once()
        {
            if (_items.Count > 0) _items[_items.Count - 1].once = true;
        }

        void Fire(AnimatorStateMachineType type, int hash)
        {
            foreach (var item in _items.ToArray())
            {
                if (item.type != type || item.hash != hash) continue;
                if (item.once) _items.Remove(item);
                item.action?.Invoke();
            }
        }
    }
}
