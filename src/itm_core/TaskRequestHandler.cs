/*
 * Handles a task request. It parses the request's action into a command name and arguments, finds
 * the matching handler, runs it with the request's subnode and run state, and sends one task
 * return code for the request id. Failures while finding or running the handler are logged and
 * turned into return codes instead of escaping handle.
 */
using Ninject;
using System;
using com.ibm.taltavel.agent.valmenia.itm_core.exceptions;
using System.Collections.Generic;

namespace com.ibm.taltavel.agent.valmenia.itm_core {
	public class TaskRequestHandler: IRequestHandler {
		private readonly ITaskHandlerHolder taskHandlerHolder;
		private readonly ITaskCommandParser taskCommandParser;
		private readonly IITMResponder itmResponder;
		private readonly IApplicationLogger applicationLogger;

		[Inject]
		public TaskRequestHandler(ITaskHandlerHolder taskHandlerHolder, ITaskCommandParser taskCommandParser,
			IITMResponder itmResponder, IApplicationLogger applicationLogger) {
			this.taskHandlerHolder = taskHandlerHolder;
			this.taskCommandParser = taskCommandParser;
			this.itmResponder = itmResponder;
			this.applicationLogger = applicationLogger;
		}

		public void handle(ICpciRequest cpciRequest, IDataGatheringRunState runState) {
			// Stays SUCCESS unless one of the catch blocks below replaces it.
			TaskReturnCode taskReturnCode = TaskReturnCode.SUCCESS;
			List<string> parsedArgs = this.taskCommandParser.parse (cpciRequest.action);
			// An empty parse answers MISSING_COMMAND right away and skips the handler lookup.
			if (parsedArgs.Count == 0) {
				itmResponder.sendTaskResponse (cpciRequest.id, TaskReturnCode.MISSING_COMMAND);
			} else {
				string methodName = parsedArgs [0];
				// Everything after the command name becomes its arguments: a parse of [restart, a,
				// b] gives [a, b], and a lone command gives GetRange(1, 0), an empty list.
				List<string> methodArgs = parsedArgs.GetRange (1, parsedArgs.Count - 1);
				try {
					ITaskHandler taskHandler = this.taskHandlerHolder.get(methodName);
					taskHandler.execute (methodArgs, cpciRequest.subnode, runState);
				} catch (NoSuchElementException){
					applicationLogger.error("No task handler found for: "+methodName);
					taskReturnCode = TaskReturnCode.UNKNOWN_COMMAND;
				} catch (TaskHandlerException e) {
					applicationLogger.error(string.Format("Error executing task: {0,0} with args: [{1,1}]", methodName, string.Join(", ", methodArgs)));
					taskReturnCode = e.getReturnCode ();
				} catch (Exception e) {
					applicationLogger.error (string.Format ("Error executing task: {0,0} with args: [{1,1}] do to an error running the command. [{2,2}]", methodName, string.Join (", ", methodArgs), e.Message));
					taskReturnCode = TaskReturnCode.EXECUTION_ERROR;
				}
				// Reached after success or any caught exception, so each non-empty command gets
				// exactly one response.
				itmResponder.sendTaskResponse (cpciRequest.id, taskReturnCode);
			}
		}
	}

}
