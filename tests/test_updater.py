"""MusicUpdater.exe 端到端测试: 每个测试有自己的程序目录、HOME 和更新服务器 (python3 -m http.server, 127.0.0.1 的空闲端口)。"""
import hashlib
import os
import shutil
import signal
import socket
import subprocess
import sys
import time
from pathlib import Path

import pytest

ROOT = Path(__file__).resolve().parents[1]
EXE = ROOT / "src" / "bin" / "Debug" / "MusicUpdater.exe"
STUB = ROOT / "stubs" / "update"


def md5(path):
    return hashlib.md5(path.read_bytes()).hexdigest().upper()


def wait(cond, timeout=60):
    end = time.time() + timeout
    while time.time() < end:
        found = cond()
        if found:
            return found
        time.sleep(0.3)
    raise AssertionError("timed out")


class Updater:
    def __init__(self, tmp):
        self.prog, self.home, self.www = tmp / "prog", tmp / "home", tmp / "www"
        self.update = self.www / "update"
        for d in (self.prog, self.home, self.update):
            d.mkdir(parents=True)
        with socket.socket() as s:
            s.bind(("127.0.0.1", 0))
            self.port = s.getsockname()[1]
        self.http_log = tmp / "http.log"
        self.procs = []
        shutil.copy(EXE, self.prog)
        self.ini(self.prog)

    def ini(self, folder, autorun="1"):
        (folder / "AutoUpdater.ini").write_text(
            "[AutoRun]\nAutoRun=%s\n[Title]\nTitle=测试\n[Name]\nName=MusicPlayer.sh\n[serUrl]\nserUrl=http://127.0.0.1:%d/update\n"
            % (autorun, self.port), encoding="utf-8")

    def manifest(self, folder, names):
        rows = "".join('  <file ver="%s" path="%s" />\n' % (md5(folder / n) if (folder / n).exists() else "0", n) for n in names)
        (folder / "updatefiles.xml").write_text('<?xml version="1.0" encoding="utf-8"?>\n<updatefiles>\n%s</updatefiles>\n' % rows)

    def serve(self):
        with open(self.http_log, "w") as log:
            self.procs.append(subprocess.Popen([sys.executable, "-m", "http.server", "--bind", "127.0.0.1", "--directory",
                                                str(self.www), str(self.port)], stderr=log, start_new_session=True))
        def up():
            with socket.socket() as s:
                return s.connect_ex(("127.0.0.1", self.port)) == 0
        wait(up)

    def start(self):
        env = dict(os.environ, HOME=str(self.home), MONO_IOMAP="all")
        env.pop("XDG_CONFIG_HOME", None)
        self.main = subprocess.Popen(["mono", "MusicUpdater.exe"], cwd=self.prog, env=env, start_new_session=True)
        self.procs.append(self.main)

    def log(self):
        return "".join(p.read_text(encoding="utf-8") for p in (self.prog / "log" / "AutoUpdaterV2").glob("*-AutoUpdaterLog.txt"))

    def window(self, name):
        def find():
            ids = subprocess.run(["xdotool", "search", "--onlyvisible", "--name", "."], capture_output=True, text=True).stdout.split()
            for w in ids:
                if subprocess.run(["xdotool", "getwindowname", w], capture_output=True, text=True).stdout.strip() == name:
                    return w
        return wait(find)

    def click(self, name):
        subprocess.run(["xdotool", "mousemove", "--window", self.window(name), "10", "10", "click", "1"], check=True)

    def close(self):
        for p in self.procs:
            try:
                os.killpg(p.pid, signal.SIGKILL)
            except ProcessLookupError:
                pass
            p.wait()


@pytest.fixture
def updater(tmp_path):
    u = Updater(tmp_path)
    yield u
    u.close()


def test_start_without_autorun_shows_window_and_quits(updater):
    updater.ini(updater.prog, autorun="0")
    updater.start()
    wait(lambda: "-停用了自动更新组件" in updater.log())
    updater.window("测试-在线升级")
    updater.window("运行记录")
    assert "[ProgramPath]\nProgramPath=%s\n" % updater.prog in (updater.prog / "AutoUpdater.ini").read_text(encoding="utf-8")
    updater.click("退出")
    assert updater.main.wait(timeout=30) == 0


def test_old_logs_are_deleted_at_start(updater):
    logs = updater.prog / "log" / "AutoUpdaterV2"
    logs.mkdir(parents=True)
    (logs / "old.txt").write_text("old")
    (logs / "new.txt").write_text("new")
    month_ago = time.time() - 40 * 86400
    os.utime(logs / "old.txt", (month_ago, month_ago))
    updater.ini(updater.prog, autorun="0")
    updater.start()
    wait(lambda: "-日志文件清理成功" in updater.log())
    assert not (logs / "old.txt").exists() and (logs / "new.txt").exists()


def test_update_downloads_copies_and_starts_main_program(updater):
    shutil.copy(STUB / "MusicPlayer.sh", updater.prog)
    (updater.prog / "news.txt").write_text("旧版本", encoding="utf-8")
    for name in ("MusicPlayer.sh", "news.txt"):
        shutil.copy(STUB / name, updater.update)
    (updater.update / "extra.txt").write_text("新文件", encoding="utf-8")
    shutil.copy(EXE, updater.update)
    updater.ini(updater.update)
    updater.manifest(updater.update, ["MusicPlayer.sh", "news.txt", "extra.txt"])
    updater.serve()
    updater.start()
    wait(lambda: (updater.prog / "started.txt").exists())
    for name in ("news.txt", "extra.txt", "MusicUpdater.exe", "updatefiles.xml"):
        assert md5(updater.prog / name) == md5(updater.update / name)
    assert (updater.prog / "localfiles.xml").read_bytes() == (updater.update / "updatefiles.xml").read_bytes()


def test_up_to_date_starts_main_program_without_downloads(updater):
    shutil.copy(STUB / "MusicPlayer.sh", updater.prog)
    updater.manifest(updater.prog, ["MusicPlayer.sh"])
    shutil.copy(updater.prog / "updatefiles.xml", updater.update)
    shutil.move(str(updater.prog / "updatefiles.xml"), str(updater.prog / "localfiles.xml"))
    updater.serve()
    updater.start()
    wait(lambda: (updater.prog / "started.txt").exists())
    assert "已经是最新版本" in updater.log()
    requests = [line for line in updater.http_log.read_text().splitlines() if "GET" in line]
    assert len(requests) == 1 and "GET /update/updatefiles.xml" in requests[0]


def test_up_to_date_without_main_program_shows_error(updater):
    updater.manifest(updater.update, [])
    shutil.copy(updater.update / "updatefiles.xml", updater.prog / "localfiles.xml")
    updater.serve()
    updater.start()
    updater.window("错误")
    updater.click("OK")
    assert updater.main.wait(timeout=30) == 0


def test_unreachable_server_logs_error_and_shows_message(updater):
    updater.start()
    wait(lambda: "-错误,下载升级文件清单错误" in updater.log())
    updater.window("提示")


def test_path_leaving_download_folder_is_refused(updater):
    (updater.www / "x.txt").write_text("outside")
    updater.manifest(updater.update, ["..\\x.txt"])
    updater.serve()
    updater.start()
    wait(lambda: "..\\x.txt下载失败" in updater.log())
    updater.window("提示")
    assert not (updater.home / ".config" / "x.txt").exists()
    assert not list((updater.home / ".config" / "AutoUpdateDownloadTemp").iterdir())
