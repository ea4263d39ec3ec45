/*
 * Creates a fresh action of the requested type, injects it through the container and runs it,
 * keeping it so it can be run again later.
 */
using System;
using IoC;

using UnityEngine;

namespace ru.albevex.orbix.world.actions
{
	public class ActionManager:IActionManager
	{
		public ActionManager()
		{
		}

		[Inject]
		public IContainer Container { private get; set; }

		private IAction currentAction;

		/// <summary>
		/// Re-runs the last action created by RunAction, so RunAction must have been called first;
		/// its result is discarded.
		/// </summary>
		public void ContinueAction()
		{
			currentAction.DoAction();
		}

		public bool RunAction<T>() where T : IAction
		{
			currentAction = Activator.CreateInstance<T>();
			Container.Inject(currentAction);
			return currentAction.DoAction();
		}
	}
}
