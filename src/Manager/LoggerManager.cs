/*
 * Sends debug, info and error entries to one log4net logger named "Kai12", reached through the
 * static LogInstance. The constructor is private, so other code can't create instances and uses
 * LogInstance instead. Each method first checks that the logger is non-null and that the matching
 * level is enabled, and only then forwards the call. When a level is off, messages and format
 * arguments never reach log4net.
 */
using System;
using log4net;

namespace ZaldeTix.GroupTeaching.Manager
{
    /// <summary>
    /// log4net管理器
    /// </summary>
    public class LoggerManager
    {
        /// <summary>
        /// 私有的构造
        /// </summary>
        private LoggerManager() { }
        /// <summary>
        /// 静态实体
        /// </summary>
        public static readonly LoggerManager LogInstance = new LoggerManager();
        /// <summary>
        /// 说明日志
        /// </summary>
        private ILog _logger = LogManager.GetLogger("Kai12");
        /// <summary>
        /// 记录常规信息
        /// </summary>
        /// <param name="message">日志信息</param>
        public void Debug(object message)
        {
            // The level comes from log4net configuration, so whether this call writes anything is
            // decided at run time, not in this code.
            if (_logger != null && _logger.IsDebugEnabled)
                _logger.Debug(message);
        }
        /// <summary>
        /// 记录常规信息
        /// </summary>
        /// <param name="format">日志格式</param>
        /// <param name="args">参数</param>
        public void DebugFormat(string format, params object[] args)
        {
            if (_logger != null && _logger.IsDebugEnabled)
            {
                // args is passed through unchanged, and log4net does the formatting only after the
                // level check here passes.
                _logger.DebugFormat(format, args);
            }
        }
        /// <summary>
        /// 记录说明信息
        /// </summary>
        /// <param name="message">日志信息</param>
        public void Info(object message)
        {
            if (_logger != null && _logger.IsInfoEnabled)
            {
                _logger.Info(message);
            }
        }
        /// <summary>
        /// 记录说明信息
        /// </summary>
        /// <param name="format">日志格式</param>
        /// <param name="args">参数</param>
        public void InfoFormat(string format, params object[] args)
        {
            if (_logger != null && _logger.IsInfoEnabled)
            {
                _logger.InfoFormat(format, args);
            }
        }
        /// <summary>
        /// 记录错误信息
        /// </summary>
        /// <param name="message">日志信息</param>
        public void Error(object message)
        {
            if (_logger != null && _logger.IsErrorEnabled)
            {
                _logger.Error(message);
            }
        }

        /// <summary>
        /// This overload hands the exception to log4net as its own argument instead of folding it
        /// into the message text.
        /// </summary>
        public void Error(object message, Exception exception)
        {
            if (_logger != null && _logger.IsErrorEnabled)
            {
                _logger.Error(message, exception);
            }
        }
        /// <summary>
        /// 记录错误信息
        /// </summary>
        /// <param name="format">日志格式</param>
        /// <param name="args">参数</param>
        public void ErrorFormat(string format, params object[] args)
        {
            if (_logger != null && _logger.IsErrorEnabled)
            {
                _logger.ErrorFormat(format, args);
            }
        }
    }
}
