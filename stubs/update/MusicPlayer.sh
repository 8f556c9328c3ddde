#!/bin/sh
# 主程序的替身 (stand-in for the main program): 升级完成后由 MusicUpdater.exe 启动, 只说明自己已启动
echo "主程序已启动: $0" | tee "$(dirname "$0")/started.txt"
